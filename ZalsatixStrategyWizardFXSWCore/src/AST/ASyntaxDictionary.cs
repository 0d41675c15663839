/*
 * Keeps syntax entities in an ordered list and, in the abstract dictionary subclass, also groups
 * them by name so name lookups read one bucket instead of the whole list. SyntaxEntities wraps a
 * list with add, remove, clear, indexing and enumeration. ASyntaxDictionary overrides the three
 * mutators so the list and the name map change together. FindFirst, FindAll and Select read only
 * the name map, then filter a bucket by entity kind and by operand types compared position by
 * position.
 */
using System;
using System.Collections.Generic;
using Zalsatix.StrategyWizard.Interfaces.AST;
using Zalsatix.StrategyWizard.Interfaces.PlatformAdapter;

namespace Zalsatix.StrategyWizard.FXSWCore.AST
{
    internal class SyntaxEntities : ISyntaxEntities
    {
        /// <summary>
        /// Holds entities in insertion order; Add does no duplicate check, so the same entity can
        /// appear more than once.
        /// </summary>
        protected List<ISyntaxEntity> mEntities;

        public SyntaxEntities()
        {
            mEntities = new List<ISyntaxEntity>();
        }

        public int Count
        {
            get
            {
                return mEntities.Count;
            }
        }

        public ISyntaxEntity this[int index]
        {
            get
            {
                return mEntities[index];
            }
        }

        public virtual void Clear()
        {
            mEntities.Clear();
        }

        public virtual void Add(ISyntaxEntity entity)
        {
            mEntities.Add(entity);
        }

        public virtual void Remove(ISyntaxEntity entity)
        {
            mEntities.Remove(entity);
        }

        public IEnumerator<ISyntaxEntity> GetEnumerator()
        {
            return mEntities.GetEnumerator();
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return mEntities.GetEnumerator();
        }

        #endregion
    }

    internal abstract class ASyntaxDictionary : SyntaxEntities, ISyntaxDictionary
    {
        /// <summary>
        /// Each key's list keeps its entities in add order, and Remove drops a key once its list is
        /// empty.
        /// </summary>
        private Dictionary<string, List<ISyntaxEntity>> mNamesMap;
  
        public ASyntaxDictionary()
        {
            mNamesMap = new Dictionary<string, List<ISyntaxEntity>>();
        }

        /// <summary>
        /// Returns the first entity in the name's bucket whose kind, result type, operand count and
        /// each operand type all match, or null when the name is unknown or nothing matches. For
        /// example, with a bucket holding operands (Int) and (Int, Int) and a request for (Int,
        /// Int), the first fails the count check and the second is returned.
        /// </summary>
        public ISyntaxEntity FindFirst(string sName, SyntaxEntityTypes entityType, PlatformValueTypes resultType, params PlatformValueTypes[] expectedOperandsTypes)
        {
            List<ISyntaxEntity> entities;
            if (mNamesMap.TryGetValue(sName, out entities))
            {
                foreach (ISyntaxEntity en in entities)
                {
                    if (en.Name == sName && en.Type.Equals(entityType)
                        && en.ResultType == resultType
                        && en.Operands.Count == expectedOperandsTypes.Length)
                    {
                        bool same = true;
                        for (int i = 0; i < en.Operands.Count; i++)
                        {
                            if (!en.Operands[i].Equals(expectedOperandsTypes[i]))
                            {
                                same = false;
                                break;
                            }
                        }
                        if (same) return en;
                    }
                }
            }
            return null;
        }

        public ISyntaxEntities FindAll(string sName)
        {
            // A fresh plain collection is returned, so adding to or removing from it leaves this
            // dictionary untouched; an unknown name gives an empty collection, not null.
            SyntaxEntities rc = new SyntaxEntities();
            List<ISyntaxEntity> entities;
            if (mNamesMap.TryGetValue(sName, out entities))
                foreach (ISyntaxEntity en in entities)
                    rc.Add(en);
            return rc;
        }

        /// <summary>
        /// Unlike FindFirst, this ignores the result type and yields every match lazily as the
        /// caller enumerates. No expected operands matches only entities with zero operands.
        /// </summary>
        public IEnumerable<ISyntaxEntity> Select(string name, SyntaxEntityTypes entityType, params PlatformValueTypes[] expectedOperandsTypes)
        {
            foreach (ISyntaxEntity en in FindAll(name))
            {
                if (!entityType.Equals(en.Type)) continue;

                bool operandsMatch = false;
                if (expectedOperandsTypes.Length == en.Operands.Count)
                {
                    operandsMatch = true;
                    for (int i = 0; i < en.Operands.Count; i++)
                    {
                        if (!expectedOperandsTypes[i].Equals(en.Operands[i]))
                        {
                            operandsMatch = false;
                            break;
                        }
                    }
                }
                if (!operandsMatch) continue;

                yield return en;
            }
        }

        /// <summary>
        /// The entity goes into both the list and its name bucket, so a non-null Name is required
        /// because it is used as the dictionary key.
        /// </summary>
        public override void Add(ISyntaxEntity entity)
        {
            base.Add (entity);
            List<ISyntaxEntity> list;
            if (mNamesMap.TryGetValue(entity.Name, out list))
                {
                    list.Add (entity);
                    return;
                }
            list = new List<ISyntaxEntity>();
            list.Add (entity);
            mNamesMap.Add (entity.Name, list);
        }

        /// <summary>
        /// Removes only the first occurrence from each store, so an entity added twice needs two
        /// calls. The bucket is found by the entity's current Name, so a name changed after adding
        /// misses it.
        /// </summary>
        public override void Remove(ISyntaxEntity entity)
        {
            base.Remove (entity);
            List<ISyntaxEntity> list;
            if (mNamesMap.TryGetValue(entity.Name, out list))
            {
                if (list.Contains(entity))
                    list.Remove (entity);
                if (list.Count == 0)
                    mNamesMap.Remove (entity.Name);
            }
        }

        /// <summary>
        /// Both stores are cleared together so later lookups cannot return entities already gone
        /// from the list.
        /// </summary>
        public override void Clear()
        {
            base.Clear ();
            mNamesMap.Clear ();
        }
    }
}
