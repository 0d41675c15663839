using System.Collections.Generic;

namespace Zalsatix.StrategyWizard.FXSWCore.Utils
{
    /// <summary>
    /// Steps through every combination of one item from each source, like a meter whose last
    /// wheel turns fastest: sources {a,b} and {1,2} give a1, a2, b1, b2. The number of
    /// combinations is the product of the sources' counts; an empty source gives none.
    /// </summary>
    internal class MeterEnumerator<T>
    {
        private IEnumerable<T>[] mSources;
        private IEnumerator<T>[] mWheels;
        private bool mStarted;

        public MeterEnumerator(IEnumerable<T>[] sources)
        {
            mSources = sources;
            mWheels = new IEnumerator<T>[sources.Length];
        }

        /// <summary>
        /// Puts the meter before its first combination.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < mWheels.Length; i++)
                mWheels[i] = null;
            mStarted = false;
        }

        /// <summary>
        /// Moves to the next combination; false when all of them have been passed.
        /// </summary>
        public bool MoveNext()
        {
            if (!mStarted)
            {
                mStarted = true;
                // The first combination takes the first item of every source.
                for (int i = 0; i < mSources.Length; i++)
                {
                    mWheels[i] = mSources[i].GetEnumerator();
                    if (!mWheels[i].MoveNext())
                    {
                        Reset();
                        mStarted = true;
                        return false;
                    }
                }
                return mSources.Length > 0;
            }
            // Turn the last wheel; a wheel that runs out starts again and carries into the one
            // before it.
            for (int i = mWheels.Length - 1; i >= 0; i--)
            {
                if (mWheels[i] == null)
                    return false;
                if (mWheels[i].MoveNext())
                    return true;
                if (i == 0)
                    break;
                mWheels[i] = mSources[i].GetEnumerator();
                mWheels[i].MoveNext();
            }
            for (int i = 0; i < mWheels.Length; i++)
                mWheels[i] = null;
            return false;
        }

        /// <summary>
        /// The current combination, one item per source in source order.
        /// </summary>
        public IEnumerable<T> Current
        {
            get
            {
                List<T> current = new List<T>();
                foreach (IEnumerator<T> wheel in mWheels)
                    current.Add(wheel.Current);
                return current;
            }
        }
    }
}
