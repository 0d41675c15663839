/*
 * Holds a fixed set of six project settings, each with a typed default, and lets callers find them
 * by ID or index or enumerate them. Each nested property keeps a link to this collection and
 * reaches the owning Project through it. A value change first asks the project through
 * ProjectPropertiesChanging, and only if that returns true is the value stored and
 * ProjectPropertiesChanged called. Dispose clears the link from each property to this collection
 * and from this collection to the project.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces;
using Zalsatix.StrategyWizard.Interfaces.Model;

namespace Zalsatix.StrategyWizard.FXSWCore.Model
{
    internal class PredefinedProjectProperties: IProjectProperties
    {
        /// <summary>
        /// The owning project that every nested property calls through mParent when its value
        /// changes; Dispose sets it to null.
        /// </summary>
        private Project mProject = null;
        private List<IProjectProperty> mProperties = new List<IProjectProperty>();

        public PredefinedProjectProperties(Project project)
        {
            mProject = project;

            // Insertion order fixes the GetByIndex positions: Author is 0 and TargetFileName is 5.
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.Author, string.Empty, typeof(string)));
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.Copyright, string.Empty, typeof(string)));
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.Description, string.Empty, typeof(string)));
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.GenerateStrategy, true, typeof(bool)));
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.InstallStrategyToPlatform, false, typeof(bool)));
            mProperties.Add(new PredefinedProjectProperty(this, ProjectProperties.TargetFileName, string.Empty, typeof(string)));
        }

        #region IProjectProperties

        public int Count
        {
            get 
            { 
                return mProperties.Count; 
            }
        }

        /// <summary>
        /// Linear search in insertion order, so it returns the first property with the ID, or null
        /// when none has it.
        /// </summary>
        public IProjectProperty GetByID(ProjectProperties iID)
        {
            foreach (IProjectProperty property in mProperties)
                if (property.ID == iID)
                    return property;

            return null;
        }

        /// <summary>
        /// There is no bounds check here: an index outside 0 to Count - 1 throws
        /// ArgumentOutOfRangeException from the List indexer.
        /// </summary>
        public IProjectProperty GetByIndex(int iIndex)
        {
            return mProperties[iIndex];
        }

        #endregion IProjectProperties


        #region IEnumerable<IProjectProperty> Members

        public IEnumerator<IProjectProperty> GetEnumerator()
        {
            return mProperties.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mProperties.GetEnumerator();
        }

        #endregion

        #region IDisposable
        /// <summary>
        /// The cast holds because the constructor adds only PredefinedProjectProperty instances to
        /// mProperties.
        /// </summary>
        public void Dispose()
        {
            foreach (IProjectProperty property in mProperties)
                ((PredefinedProjectProperty)property).Dispose();

            mProject = null;
        }
        #endregion

        #region Pre-Defined Properties
        /// <summary>
        /// Type only records the declared type. The Value setter stores any object without checking
        /// it against that type.
        /// </summary>
        private class PredefinedProjectProperty : IProjectProperty, IDisposable
        {
            private PredefinedProjectProperties mParent = null;
            private ProjectProperties mID = ProjectProperties.Author;
            private object mValue = null;
            private Type mType = null;

            public PredefinedProjectProperty(PredefinedProjectProperties parent, ProjectProperties id, object value, Type valueType)
            {
                mID = id;
                mValue = value; 
                mType = valueType;
                mParent = parent;
            }

            #region IProjectProperty
            public ProjectProperties ID
            {
                get { return mID; }
            }

            public object Value
            {
                get
                {
                    return mValue;
                }

                set
                {
                    // Compared by value, so an equal bool or string is no change and the project
                    // is neither asked nor notified.
                    if (object.Equals(mValue, value))
                        return;

                    // The project can refuse the change by returning false, which leaves the old
                    // value in place and sends no Changed notification. Changed is called only
                    // after mValue is updated, so handlers read the new value.
                    if (mParent.mProject.ProjectPropertiesChanging(this, ProjectDataChangeKinds.Modifying))
                    {
                        mValue = value;
                        mParent.mProject.ProjectPropertiesChanged(this, ProjectDataChangeKinds.Modifying);
                    }
                }
            }

            public Type Type
            {
                get { return mType; }
            }
            #endregion IProjectProperty

            #region IDisposable
            public void Dispose()
            {
                mParent = null;
            }
            #endregion
        }

        #endregion Pre-Defined Properties
    }
}
