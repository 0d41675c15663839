using System;

namespace Zalsatix.StrategyWizard.Interfaces.Model
{
    /// <summary>
    /// Described any action
    /// </summary>
    public interface IAction : IModelEntity
    {
        //Action type.
        ActionTypes Type
        {
            // Decides which concrete action interface this object also implements.
            get;
        }
    }
}
