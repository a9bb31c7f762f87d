/*
 * Keeps an ordered list of identifier/value pairs that can be read and written by position or by
 * identifier. Lookups by identifier use the first matching entry. Writes only change entries that
 * already exist, so SetValue never adds one.
 */
namespace iMulator
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ParameterList
    {
        /// <summary>
        /// Add doesn't check for duplicate identifiers, so several entries may share one, and
        /// lookups by name then see only the first.
        /// </summary>
        protected List<Parameter> Items = new List<Parameter>();

        public void Clear()
        {
            this.Items.Clear();
        }

        public void Add(string identifier, object value)
        {
            this.Items.Add(new Parameter(identifier, value));
        }

        public void Add(Parameter parameter)
        {
            this.Items.Add(parameter);
        }

        /// <summary>
        /// Unlike SetValue, an index outside the list throws ArgumentOutOfRangeException here.
        /// </summary>
        public object GetValue(int Index)
        {
            return Items[Index].Value;
        }

        public void SetValue(int Index, object Value)
        {
            // An index outside the list, including the -1 from a failed name lookup, is ignored
            // without error.
            if (Index >= 0 && Index < this.Items.Count)
            {
                this.Items[Index].Value = Value;
            }
        }

        public void SetValue(string Identifier, object Value)
        {
            SetValueMatch match = new SetValueMatch();
            match.Identifier = Identifier;
            // If no entry has this identifier, FindIndex returns -1 and nothing changes.
            this.SetValue(this.Items.FindIndex(match.Matches), Value);
        }

        public object GetValue(string identifier)
        {
            GetValueMatch match = new GetValueMatch();
            match.identifier = identifier;
            Parameter parameter = this.Items.Find(match.Matches);
            // Null is returned both for a missing identifier and for an entry whose stored value
            // is null.
            return (parameter != null) ? parameter.Value : null;
        }

        private sealed class SetValueMatch
        {
            public string Identifier;

            public SetValueMatch()
            {
            }

            public bool Matches(Parameter Param)
            {
                return (Param.Identifier == this.Identifier);
            }
        }

        private sealed class GetValueMatch
        {
            public string identifier;

            public GetValueMatch()
            {
            }

            public bool Matches(Parameter Param)
            {
                return (Param.Identifier == this.identifier);
            }
        }
    }

    public class Parameter
    {
        private string p_Identifier;
        private object p_Value;

        public Parameter()
        {
        }

        public Parameter(string identifier, object value)
        {
            this.Identifier = identifier;
            this.Value = value;
        }

        public string Identifier
        {
            get
            {
                return this.p_Identifier;
            }
            set
            {
                this.p_Identifier = value;
            }
        }

        public object Value
        {
            get
            {
                return this.p_Value;
            }
            set
            {
                this.p_Value = value;
            }
        }
    }
}
