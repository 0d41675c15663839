namespace Zalsatix.StrategyWizard.Utils
{
    /// <summary>
    /// ComboItem denotes an item intended to be used in combobox lists
    /// Each combobox item has a value and a display text. The value is a real value and the text is a display value.
    /// 
    /// ComboItem is convinient to be used as a combobox item as it overrides ToString() to return the display text.
    /// </summary>
	public class ComboItem
	{
		private object mValue;
		private string mDisplayText;

		/// <summary>
		/// Neither argument is checked. A null display text makes ToString return null.
		/// </summary>
		public ComboItem(object value, string displayText)
		{
            mValue = value;
            mDisplayText = displayText;
		}

		public object Value
		{
            get { return mValue; }
            set { mValue = value; }
		}

		public string DisplayText
		{
            get { return mDisplayText; }
            set { mDisplayText = value; }
		}

        /// <summary>
        /// A ComboBox with no DisplayMember shows each item's ToString result, so the display text
        /// appears in the list.
        /// </summary>
        public override string ToString()
        {
            return mDisplayText;
        }
	}
}
