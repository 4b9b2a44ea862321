/*
 * Pairs a template name with a definition text whose numbered placeholders %1, %2 and so on mark
 * its parameters, and counts those placeholders. Unlike most types here, it raises no change
 * notifications.
 */
using System;
using System.Linq;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class AlertTemplate 
    {
        private string _Name;
        private string _Definition;

        public AlertTemplate()
        {
        }

        public AlertTemplate(string Name, string Definition)
        {
            _Name = Name;
            _Definition = Definition;
        }

        public AlertTemplate(AlertTemplate t)
        {
            _Name = t._Name;
            _Definition = t._Definition;
        }


        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }

        public string Definition
        {
            get
            {
                return _Definition;
            }
            set
            {
                _Definition = value;
            }
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Counts upward from %1 until a number is missing. "Above %1 for %2" gives 2, a definition
        /// holding only "%2" gives 0, and a null definition gives 0. Matching is by substring, so
        /// "%10" on its own counts as %1 present.
        /// </summary>
        public int ParameterCount()
        {
            // assume there is no gap in the Id numbers in the Parameters
            // so COUNT how matching Parmeters you can find starting with "1"

            int nParmCount = 0;

            if (_Definition != null)
            {
                bool bContains = _Definition.Contains("%" + (nParmCount + 1).ToString());

                while (bContains)
                {
                    nParmCount++;
                    bContains = _Definition.Contains("%" + (nParmCount + 1).ToString());
                }
            }
            return nParmCount;
        }
    }
}
