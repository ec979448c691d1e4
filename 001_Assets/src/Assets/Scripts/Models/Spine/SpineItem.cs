/*
 * Plain data holder pairing a slot name with an attachment name.
 */
namespace Assets.Scripts.Models.Spine
{
	public class SpineItem
	{
		public string SlotName { get; set; }
		public string AttachmentName { get; set; }
	}
}
