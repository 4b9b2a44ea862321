namespace RALMEDEX.Common.Utils
{
    public static class Utils
    {
        /// <summary>
        /// Case 420936: legacy PerfMon objects came back as base64-encoded hashed names joined by
        /// "." where "_" belongs, for example "c2VydmljZQ==.YWJjZGVm" for "c2VydmljZQ==_YWJjZGVm". Only a
        /// name whose "."-joined parts are all base64 is mended; every other name is left as it is.
        /// </summary>
        public static void FixupLegacyObjectName(ref string ObjectName)
        {
            if (ObjectName == null || ObjectName.IndexOf('.') < 0)
            {
                return;
            }
            string[] parts = ObjectName.Split('.');
            foreach (string part in parts)
            {
                if (!IsBase64(part))
                {
                    return;
                }
            }
            ObjectName = string.Join("_", parts);
        }

        private static bool IsBase64(string text)
        {
            if (text.Length < 8 || text.Length % 4 != 0)
            {
                return false;
            }
            int padding = text.EndsWith("==") ? 2 : (text.EndsWith("=") ? 1 : 0);
            for (int i = 0; i < text.Length - padding; i++)
            {
                char c = text[i];
                if (!((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '+' || c == '/'))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
