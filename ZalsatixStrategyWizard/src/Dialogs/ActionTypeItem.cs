/*
 * Pairs an ActionTypes value with a readable title that is shown in its place.
 */
using Zalsatix.StrategyWizard.Interfaces;

namespace Zalsatix.StrategyWizard.Dialogs
{
    class ActionTypeItem
    {
        private ActionTypes mValue;
        private string mTitle;

        public ActionTypeItem(ActionTypes type, string sReadableName)
        {
            mValue = type;
            mTitle = sReadableName;
        }

        public ActionTypes Value
        {
            get
            {
                return mValue;
            }
        }

        public string Title
        {
            get
            {
                return mTitle;
            }
        }

        /// <summary>
        /// Returning the title lets WinForms lists and combo boxes, which display objects through
        /// ToString, show the readable name.
        /// </summary>
        public override string ToString()
        {
            return mTitle;
        }
    }


}
