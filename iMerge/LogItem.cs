/*
 * Holds one typed log entry; text2 is set only by the three-argument constructor, such as a dialog
 * response or the merge-to ID.
 */
namespace iMerge
{
	public class LogItem
	{
		public enum ItemType
		{
			Error,
			Status,
			SQL,
			Message,
			Dialog,
			Begin
		} ;

		public string text;
		public string text2;

		public ItemType type;

		internal LogItem( ItemType type, string text )
		{
			this.text = text;
			this.type = type;
		}

		internal LogItem( ItemType type, string text, string text2 )
		{
			this.text = text;
			this.type = type;
			this.text2 = text2;
		}
	}
}
