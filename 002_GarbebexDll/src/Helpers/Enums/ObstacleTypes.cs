/*
 * Byte-sized obstacle kinds numbered in steps of ten, running 10 to 90, then 150 to 180; zero has
 * no name.
 */
namespace GarbebexDll.Helpers.Enums
{
    public enum ObstacleTypes : byte
    {
        Crusher = 10,
        SpikedBall = 20,
        Box = 30,
        Barrel = 40,
        ElectricCable = 50,
        Nail = 60,
        BrokenGlass = 70,
        Ice = 80,
        Water = 90,
        Crab = 150,
        Vulture = 160,
        Rat = 170,
        Piranha = 180
    }
}
