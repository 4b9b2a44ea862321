/*
 * Describes a named, switchable filter built from an alert template, keeping the template's name
 * and an ordered list of parameter values. The filter listens to its parameter list and re-raises
 * any change to the list or to one of its items as a "Parameters" property change. This lets a
 * view bound to the filter see edits made inside the list. Every constructor wires those listeners
 * through ActivateEventHandlers.
 */
using System;
using System.ComponentModel;
using RALMEDEX.Common.Collections;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class Filter : ObservableDomain
    {
        private bool _Enabled;
        private string _Name;
        private string _TemplateName;
        private ObservableAlertParameters _Parameters;
        /// <summary>
        /// Parameter count captured when the filter was built, 0 for the default constructor. Later
        /// edits do not update it, and it is not serialized.
        /// </summary>
        int _InitialParamCount;

        public Filter()
        {
            _Enabled = false;
            _Name = "";
            _TemplateName = "";
            _Parameters = new ObservableAlertParameters();
            _InitialParamCount = 0;
            ActivateEventHandlers();
        }

        /// <summary>
        /// Deep copy: the parameter list is new, so the copy's listeners are attached to its own
        /// list and its edits never reach the source.
        /// </summary>
        public Filter(Filter FilterToCopy)
        {
            _Name = FilterToCopy.Name;
            _Enabled = FilterToCopy.Enabled;
            _TemplateName = FilterToCopy.TemplateName;
            _Parameters = new ObservableAlertParameters(FilterToCopy.Parameters);
            this._InitialParamCount = this._Parameters.Count;
            ActivateEventHandlers();
        }

        /// <summary>
        /// FilterTemplate must not be null, since its Name is read, and only that name is kept.
        /// Parameters "a,,b" gives three parameters with Ids "1", "2", "3" and values "a", "", "b";
        /// a null or empty string gives an empty list.
        /// </summary>
        public Filter(string Name, bool Status, AlertTemplate FilterTemplate, string Parameters)
        {
            _Name = Name;
            _Enabled = Status;
            _TemplateName = FilterTemplate.Name;

            ObservableAlertParameters AP = new ObservableAlertParameters();
            if ((Parameters != null) && (Parameters.Length>0))
            {
                string[] s = Parameters.Split(new char[] { ',' });
                for (int j=0;j<s.Length;j++)
                {
                    string Id = Convert.ToString(j + 1);
                    AP.Add(new Parameter(Id,s[j]));
                }

            }
            _Parameters = AP;

            this._InitialParamCount = this._Parameters.Count;
            ActivateEventHandlers();
        }


        public override string ToString()
        {
            return _Name;
        }

        public bool Enabled
        {
            get
            {
                return _Enabled;
            }
            set
            {
                _Enabled = value;
                OnPropertyChanged("Enabled");
            }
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
                OnPropertyChanged("Name");
            }
        }

        public string TemplateName
        {
            get
            {
                return _TemplateName;
            }
            set
            {
                _TemplateName = value;
                OnPropertyChanged("TemplateName");
            }
        }

        public ObservableAlertParameters Parameters
        {
            get
            {
                return _Parameters;
            }
            // Replacing the list does not move the listeners: the old list stays subscribed and
            // the new one is not. Call DeactivateEventHandlers before assigning and
            // ActivateEventHandlers after, so that changes to the current list are forwarded.
            set
            {
                _Parameters = value;
                OnPropertyChanged("Parameters");
            }
        }

        /// <summary>
        /// ParamString is kept out of the XML; the values are written through Parameters instead.
        /// </summary>
        public bool ShouldSerializeParamString()
        {
            return false;
        }

        /// <summary>
        /// Reads as the values joined with commas. Writing goes through Parse, which clears and
        /// rebuilds the same list in place so the listeners stay attached. A null or empty value
        /// leaves the list unchanged, yet "ParamString" is still announced.
        /// </summary>
        public string ParamString
        {
            get
            {
                return _Parameters.ToString();
            }
            set
            {
                _Parameters.Parse(value);
                OnPropertyChanged("ParamString");
            }
        }


        public int InitialParamCount
        {
            get { return _InitialParamCount; }
            set { _InitialParamCount = value; }
        }

        public bool ShouldSerializeInitialParamCount()
        {
            return false;
        }


        #region eventhandlers

        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
        }

        private void CollectionItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("Parameters");
        }

        /// <summary>
        /// Calling this twice subscribes twice and doubles every forwarded event, so pair each call
        /// with one DeactivateEventHandlers.
        /// </summary>
        public void ActivateEventHandlers()
        {
            _Parameters.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CollectionChanged);
            _Parameters.CollectionItemPropertyChangedHandler += new PropertyChangedEventHandler(CollectionItemPropertyChanged);
        }

        /// <summary>
        /// Removing a freshly built delegate works because delegates compare equal by target and
        /// method, so this detaches exactly what ActivateEventHandlers attached.
        /// </summary>
        public void DeactivateEventHandlers()
        {
            _Parameters.CollectionChanged -= new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CollectionChanged);
            _Parameters.CollectionItemPropertyChangedHandler -= new PropertyChangedEventHandler(CollectionItemPropertyChanged);
        }
        #endregion

    }
}
