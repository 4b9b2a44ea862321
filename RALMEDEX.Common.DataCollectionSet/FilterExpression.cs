/*
 * Holds one condition of a filter expression: an id, a conjunction and an operator, a value type
 * and a value, and the counter and object ids it refers to. Strings start empty and the three ids
 * start at -1. The full constructor turns null strings into empty ones, so an expression built by
 * the default or full constructor holds no null text. Every setter except the one for ExprId
 * raises a change event.
 */
using System;

using RALMEDEX.Common.Collections;
using System.Xml.Serialization;

namespace RALMEDEX.Common.DataCollectionSet
{
    public class FilterExpression : ObservableDomain
    {

        private int _ExprId;
        private string _Conjunction;
        private string _Operator;
        private string _ValueType;
        private int _CounterId;
        private int _ObjectId;
        private string _Value;

        public FilterExpression()
            : base()
        {
            _ExprId = -1;
            _Conjunction = "";
            _Operator = "";
            _ValueType = "";
            _Value = "";
            _CounterId = -1;
            _ObjectId = -1;

        }

        /// <summary>
        /// Copies through the properties without null checks, so a null assigned to the source
        /// through a setter is carried over.
        /// </summary>
        public FilterExpression(FilterExpression Expression)
            : base()
        {
            _ExprId = Expression.ExprId;
            _Conjunction = Expression.Conjunction;
            _Operator = Expression.Operator;
            _ValueType = Expression.ValueType;
            _Value = Expression.Value;
            _CounterId = Expression.CounterId;
            _ObjectId = Expression.ObjectId;
        }

        /// <summary>
        /// Value comes before the two ids, and CounterId precedes ObjectId. Both ids are int, so
        /// swapping them still compiles.
        /// </summary>
        public FilterExpression(int ExprId, string Conjunction, string Operator, string ValueType, string Value, int CounterId, int ObjectId)
            : base()
        {
            _ExprId = ExprId;
            if (Conjunction == null)
            {
                _Conjunction = "";
            }
            else
            {
                _Conjunction = Conjunction;
            }
            if (Operator == null)
            {
                _Operator = "";
            }
            else
            {
                _Operator = Operator;
            }

            if (ValueType == null)
            {
                _ValueType = "";
            }
            else
            {
                _ValueType = ValueType;
            }

            if (Value == null)
            {
                _Value = "";
            }
            else
            {
                _Value = Value;
            }

            _ObjectId = ObjectId;
            _CounterId = CounterId;
        }


        /// <summary>
        /// Raises no change event, so a view bound to ExprId is not refreshed when it changes.
        /// </summary>
        public int ExprId 
        {
            get 
            {
                return _ExprId;
            }
            set
            {
                _ExprId = value;
            }
        }

        public string Conjunction 
        { 
            get
            {
                return _Conjunction;
            }
            set
            {
                _Conjunction = value;
                OnPropertyChanged("Conjunction");
            }
        }

        public string Operator 
        { 
            get
            {
                return _Operator;
            }
            set
            {
                _Operator = value;
                OnPropertyChanged("Operator");
            }
        }

        public string ValueType   
        { 
            get
            {
                return _ValueType;
            }
            set
            {
                _ValueType = value;
                OnPropertyChanged("ValueType");
            }
        }

        public int CounterId   
        { 
            get
            {
                return _CounterId;
            }
            set
            {
                _CounterId = value;
                OnPropertyChanged("CounterId");
            }
        }

        public int ObjectId   
        { 
            get
            {
                return _ObjectId;
            }
            set
            {
                _ObjectId = value;
                OnPropertyChanged("ObjectId");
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

    }
}
