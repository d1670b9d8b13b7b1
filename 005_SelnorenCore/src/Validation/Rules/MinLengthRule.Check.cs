namespace Selnoren.Core.Validation.Rules
{
    public partial class MinLengthRule<T>
    {
        /// <summary>
        /// Null fails; any other value passes when its text is at least the minimum length.
        /// </summary>
        public bool Check(T value)
        {
            if (value == null)
            {
                return false;
            }

            return value.ToString().Length >= _minLength;
        }
    }
}
