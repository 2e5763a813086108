namespace DevExpress.EasyTest.Framework {
    /// <summary>
    /// A control of the tested application as the command adapter sees it; wrappers of real
    /// controls override what they support.
    /// </summary>
    public class BaseControl {
        private string name;
        private string text;
        public string Name {
            get { return name; }
            set { name = value; }
        }
        public virtual string Text {
            get { return text; }
            set { text = value; }
        }
        public virtual bool Enabled {
            get { return true; }
        }
        public virtual string Hint {
            get { return string.Empty; }
        }
        public virtual void Act(string parameterValue) {
            throw new AdapterOperationException(string.Format("The '{0}' control cannot perform an action", Name));
        }
    }
}
