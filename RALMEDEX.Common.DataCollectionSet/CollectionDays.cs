/*
 * Holds a list of per-day flags saying whether collection takes place on that day, each raising a
 * change event when set. The copy constructor builds new day objects, so the copy can be edited
 * without changing the source.
 */
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class CollectionPeriodDays : ObservableTransactionCollection<CollectionDay>
    {
        public CollectionPeriodDays()
            : base()
        {
           
        }

        public CollectionPeriodDays(CollectionPeriodDays ObjectsToCopy)
            : base()
        {
            for (int i = 0; i < ObjectsToCopy.Count; i++)
            {
                Add(new CollectionDay(ObjectsToCopy[i]));
            }
        }
    }

    public class CollectionDay : ObservableDomain
    {
        private bool _Collect;

        /// <summary>
        /// A new day starts with collection switched off.
        /// </summary>
        public CollectionDay()
            : base()
        {
            _Collect = false;
        }

        public CollectionDay(CollectionDay CollectionDayToCopy)
            : base()
        {
            _Collect = CollectionDayToCopy.Collect;
        }

        public bool Collect
        {
            get
            {
                return _Collect;
            }
            set
            {
                _Collect = value;
                OnPropertyChanged("Collect");
            }
        }

        /// <summary>
        /// Returns "True" or "False", the flag's own text.
        /// </summary>
        public override string ToString()
        {
            return _Collect.ToString();
        }
    }
}
