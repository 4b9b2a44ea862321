/*
 * Holds retired objects in an observable collection and answers whether an object with a given
 * name is present.
 */
using System;

namespace RALMEDEX.PerfSentry.Admin.Data
{
    public class RetiredObjects : System.Collections.ObjectModel.ObservableCollection<RetiredObject>
    {
        public RetiredObjects()
        {
        }

        /// <summary>
        /// Scans in order and stops at the first element whose Name equals ObjectName. An empty
        /// collection returns false.
        /// </summary>
        public bool HasObject(string ObjectName)
        {
            Boolean retval = false;

            for (int i = 0; i < this.Count; i++)
            {
                RetiredObject ro = this[i];
                if (ro.Name == ObjectName)
                {
                    retval = true;
                    break;
                }
            }
            return retval;
        }
    }
}
