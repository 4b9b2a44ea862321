/*
 * Holds one filter parameter as a text id and a text value, raising a change event when either is
 * set. The owning parameter list gives ids "1", "2" and so on. ToString returns the value, so a
 * parameter displays as its value.
 */
using RALMEDEX.Common.Collections;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class Parameter : ObservableDomain
    {
        private string _Id = "";
        private string _Value = "";

        public Parameter()
        {
            _Id = "";
            _Value = "";
        }

        public Parameter(Parameter ParameterToCopy)
        {
            _Id = ParameterToCopy.Id;
            _Value = ParameterToCopy.Value;
        }

        /// <summary>
        /// Arguments are stored as given, nulls included; only the default constructor guarantees
        /// empty strings.
        /// </summary>
        public Parameter(string Id, string Value)
        {
            _Id = Id;
            _Value = Value;
        }

        public string Id
        {
            get
            {
                return _Id;
            }
            set
            {
                _Id = value;
                OnPropertyChanged("Id");
            }
        }

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                _Value = value;
                OnPropertyChanged("Value");
            }
        }
        
        public override string ToString()
        {
            return Value;
        }

    }
}
