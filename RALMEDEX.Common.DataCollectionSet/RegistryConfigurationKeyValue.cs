/*
 * Wraps one registry key path with change notification. The copy constructor copies the path into
 * a new object, and ToString shows the path, or null for an instance made without one.
 */
using RALMEDEX.Common.Collections;


namespace RALMEDEX.Common.DataCollectionSet
{
    public class RegistryConfigurationKeyValue : ObservableDomain
    {
        private string _Path;

        public RegistryConfigurationKeyValue()
        {
        }

        public RegistryConfigurationKeyValue(RegistryConfigurationKeyValue v)
        {
            _Path = v.Path;
        }

        public RegistryConfigurationKeyValue(string Path)
        {
            _Path = Path;
        }

        public string Path
        {
            get
            {
                return _Path;
            }
            set
            {
                _Path = value;
                OnPropertyChanged("Path");
            }
        }

        public override string ToString()
        {
            return Path;
        }
    }
}
