namespace Mivotor.Pump4000Utils
{
    public static class Pump4000Utilities
    {
        /// <summary>
        /// The comma-separated values of a pump answer ("002A~Id=1,2,3" or "1,2,3"): the text after the first
        /// '=', without the line end. Null for null.
        /// </summary>
        public static string[] GetStringParametersFromResponse(string response)
        {
            if (response == null)
                return null;
            return response.Substring(response.IndexOf('=') + 1).TrimEnd('\r', '\n').Split(',');
        }
    }
}
