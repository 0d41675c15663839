using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    /// <summary>
    /// Ordered list of operand types of a syntax entity; the order is the parameter order used
    /// when overloads are matched.
    /// </summary>
    internal class SyntaxEntityOperands : ISyntaxEntityOperands
    {
        protected List<PlatformValueTypes> mOperands;

        public SyntaxEntityOperands()
        {
            mOperands = new List<PlatformValueTypes>();
        }

        public int Count
        {
            get
            {
                return mOperands.Count;
            }
        }

        public PlatformValueTypes this[int index]
        {
            get
            {
                return mOperands[index];
            }
        }

        public void Insert(int index, PlatformValueTypes type)
        {
            mOperands.Insert(index, type);
        }

        public void Add(PlatformValueTypes type)
        {
            mOperands.Add(type);
        }

        public void Remove(int index)
        {
            mOperands.RemoveAt(index);
        }
    }
}
