/*
 * One-shot flag: reading Value returns the stored value and then resets it to the switching value
 * until something sets it again.
 */
namespace AlriLin.Utilities
{
    public sealed class BoolSwitch
    {
        private readonly bool _switching;
        private bool _value;

        private BoolSwitch()
        {
        }

        public BoolSwitch(bool defaultBool, bool switchingBool)
        {
            Value = defaultBool;
            _switching = switchingBool;
        }

        /// <summary>
        /// Example: new BoolSwitch(true, false) reads true once, then false on every later read.
        /// </summary>
        public bool Value
        {
            get
            {
                var temp = _value;
                _value = _switching;

                return temp;
            }
            set { _value = value; }
        }
    }
}
