namespace iMulator
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;

    public class ParameterList
    {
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

        public object GetValue(int Index)
        {
            return Items[Index].Value;
        }

        public void SetValue(int Index, object Value)
        {
            if (Index < this.Items.Count)
            {
                this.Items[Index].Value = Value;
            }
        }

        public void SetValue(string Identifier, object Value)
        {
            j guss = new j();
            guss.Identifier = Identifier;
            this.SetValue(this.Items.FindIndex(guss.dh), Value);
        }

        public object GetValue(string identifier)
        {
            k guss = new k();
            guss.identifier = identifier;
            return this.Items.Find(guss.di).Value;
        }

        private sealed class j
        {
            public string Identifier;

            public j()
            {
            }

            public bool dh(Parameter Param)
            {
                return (Param.Identifier == this.Identifier);
            }
        }

        private sealed class k
        {
            public string identifier;

            public k()
            {
            }

            public bool di(Parameter Param)
            {
                return (Param.Identifier == this.identifier);
            }
        }
    }

    public class Parameter
    {
        private string da;
        private object db;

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
                return this.da;
            }
            set
            {
                this.da = value;
            }
        }

        public object Value
        {
            get
            {
                return this.db;
            }
            set
            {
                this.db = value;
            }
        }
    }
}
