namespace Briverix.Easylabel.Initialize
{
    using Briverix.Easylabel.Language;

    /// <summary>
    /// What every program calls first: loads the language strings, taking the language named in
    /// the registry, once per process.
    /// </summary>
    public static class StartUp
    {
        /// <summary>
        /// Null until StartEasy has run.
        /// </summary>
        public static MessageStrings MSGStrings { get; private set; }

        /// <summary>
        /// Runs again cheaply: the strings are loaded only by the first call.
        /// </summary>
        public static void StartEasy()
        {
            if (MSGStrings == null)
            {
                MSGStrings = new MessageStrings();
            }
        }
    }
}
