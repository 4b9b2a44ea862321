/*
 * Defines the ordered parameter list used by filters, plus typed collections of filter expressions
 * and of filters. The parameter list turns a comma-separated string into parameters numbered "1",
 * "2" and so on, and back again. It also finds the next free numeric id and renumbers the
 * remaining parameters after a removal so ids stay consecutive from "1". The other two collections
 * add copy constructors that copy each item into a new object.
 */
using System;
using Microsoft.Win32;
using RALMEDEX.Common.Collections;
using RALMEDEX.Common.Utils;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class ObservableAlertParameters : ObservableTransactionCollection<Parameter>
    {

        public ObservableAlertParameters()
            : base()
        {
        }

        public ObservableAlertParameters(ObservableAlertParameters ParametersToCopy)
            : base()
        {
            for (int i = 0; i < ParametersToCopy.Count; i++)
            {
                Add(new Parameter(ParametersToCopy[i]));
            }
        }

        #region public methods
        /// <summary>
        /// Joins values in list order with commas, ignoring ids: values "a", "" and "b" give
        /// "a,,b", and an empty list gives "".
        /// </summary>
        public override string ToString()
        {
            string s = "";

            for (int i = 0; i < Count; i++)
            {
                if (i>0)
                {
                    s += ",";
                }

                s += this[i].Value;

            }

            return s;
        }

        /// <summary>
        /// Returns false without touching the list for null or empty input. Otherwise the list is
        /// cleared and rebuilt, so "x,y" yields Ids "1" and "2", and each Clear and Add raises the
        /// collection's change events. Any exception is logged with the input and gives false.
        /// </summary>
        public bool Parse(string Params)
        {
            if ((Params == null) || (Params.Length == 0))
            {
                return false;
            }

            bool b = false;

            try
            {
                string[] s = Params.Split(new char[] { ',' });

                Clear();

                for (int j = 0; j < s.Length; j++)
                {
                    string Id = Convert.ToString(j+1);
                    Add(new Parameter(Id, s[j]));
                }
                b = true;

            }
            catch(Exception e)
            {
                Logger.LogLine("ObservableAlertParameters.Parse " + Params + " " + e.Message);
            }
            return b;
        }

        /// <summary>
        /// Appends with the next free id, for example "3" after Ids "1" and "2".
        /// </summary>
        public void Add(string Value)
        {
            Parameter p = new Parameter(GetNextAvailableParameterId().ToString(), Value);
            Add(p);
        }


        // find highest Parameter Id give two parameters 
        // "1" and "2" would suggest the next would be "3"
        // "1" would suggest the next is "2"

        public int GetNextAvailableParameterId()
        {
            // Ids that are not whole numbers are logged and skipped. An empty list, or one with no
            // numeric ids, gives 1; Ids "1" and "5" give 6.
            int nMax = 0;

            for (int i = 0; i < Count; i++)
            {
                Parameter item = this[i];

                int Id = 0;
                try
                {
                    Id = int.Parse(item.Id);
                    if (Id > nMax)
                        nMax = Id;
                }
                catch(Exception e)
                {
                    Logger.LogLine("Could not parse the parameter Id in the GetNextAvailableParameterId " + e.ToString());
                }
            }

            nMax++;
            return nMax;
        }

        /// <summary>
        /// Insertion keeps ids as given; only removal renumbers.
        /// </summary>
        protected override void InsertItem(int index, Parameter item)
        {
            base.InsertItem(index, item);
        }

        /// <summary>
        /// Removing index 0 from Ids "1", "2", "3" leaves two parameters renumbered "1" and "2".
        /// Each reassignment raises that parameter's "Id" change event.
        /// </summary>
        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);

            // renumber the Ids of the parameters

            for (int i = 0; i < Count; i++)
            {
                Parameter item = this[i];
                item.Id = (i + 1).ToString();
            }
        }

        #endregion

    }

    public class FilterExpressions : ObservableTransactionCollection<FilterExpression>
    {
        public FilterExpressions()
            : base()
        {
        }

        public FilterExpressions(FilterExpressions ExpressionsToCopy)
            : base()
        {
            for (int i = 0; i < ExpressionsToCopy.Count; i++)
            {
                Add(new FilterExpression(ExpressionsToCopy[i]));
            }
        }
    }

    public class Filters : ObservableTransactionCollection<Filter>
    {
        public Filters()
            : base()
        {
        }

        /// <summary>
        /// Each Filter copy gets its own parameter list, with listeners attached by the Filter copy
        /// constructor.
        /// </summary>
        public Filters(Filters FiltersToCopy)
            : base()
        {
            for (int i = 0; i < FiltersToCopy.Count; i++)
            {
                Add(new Filter(FiltersToCopy[i]));
            }
        }
    }
}
