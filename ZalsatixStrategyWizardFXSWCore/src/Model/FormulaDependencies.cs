/*
 * Keeps an ordered list of FormulaDependency items, filled through the internal Clear and Add, and
 * offers lookups and enumeration through the interface. Add accepts duplicates.
 */
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    /// <summary>
    /// The model entities a formula uses, one dependency per entity, found by entity ID or name.
    /// </summary>
    internal class FormulaDependencies : IFormulaDependencies
    {
        private List<FormulaDependency> mDependencies;

        public FormulaDependencies()
        {
            mDependencies = new List<FormulaDependency>();
        }

        internal void Clear()
        {
            mDependencies.Clear();
        }

        internal void Add(FormulaDependency dependency)
        {
            mDependencies.Add(dependency);
        }

        public IFormulaDependency GetByModelEntityID(string sID)
        {
            // Returns the first match in insertion order, or null when none matches. String ==
            // compares ordinally and is case-sensitive.
            return mDependencies.Find(d => d.EntityID == sID);
        }

        public IFormulaDependency GetByModelEntityName(string sName)
        {
            return mDependencies.Find(d => d.EntityName == sName);
        }

        public IEnumerator<IFormulaDependency> GetEnumerator()
        {
            // Iterates the live list, so an Add or Clear during enumeration makes the List
            // enumerator throw.
            foreach (FormulaDependency dependency in mDependencies)
                yield return dependency;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
