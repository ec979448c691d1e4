/*
 * Contract for a step-wise event with Begin and Update calls and an IsOver flag that reports when
 * it has finished.
 */
namespace Assets.Scripts.Helpers.ChainableEventSystem
{
    public interface IChainableEvent
    {
        bool IsOver { get; }
        void Begin();
        void Update();
    }
}
