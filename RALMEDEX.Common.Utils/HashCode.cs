namespace RALMEDEX.Common.Utils
{
    /// <summary>
    /// Builds a hash from an object's type and the field values it names, so that equal field
    /// values give equal hashes.
    /// </summary>
    public static class HashCode
    {
        public static int GetHashCodeFromFields(object obj, params object[] fields)
        {
            unchecked
            {
                int hash = obj == null ? 17 : obj.GetType().GetHashCode();
                if (fields != null)
                {
                    foreach (object field in fields)
                    {
                        hash = hash * 31 + (field == null ? 0 : field.GetHashCode());
                    }
                }
                return hash;
            }
        }
    }
}
