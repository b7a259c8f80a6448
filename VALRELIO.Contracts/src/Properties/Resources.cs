using System.IO;

namespace VALRELIO.Contracts.Properties
{
    /// <summary>
    /// The embedded files of src/Resources: the norms table and the feedback sounds.
    /// </summary>
    public class Resources
    {
        private const string Prefix = "VALRELIO.Contracts.Resources.";

        private static Stream GetStream(string name)
        {
            return typeof(Resources).Assembly.GetManifestResourceStream(Prefix + name);
        }

        /// <summary>
        /// The comparison groups table that SeedDB parses.
        /// </summary>
        public static byte[] Groups
        {
            get
            {
                using (var stream = GetStream("Groups.txt"))
                using (var memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
        }

        public static UnmanagedMemoryStream Wrong
        {
            get { return (UnmanagedMemoryStream)GetStream("Wrong.wav"); }
        }

        public static UnmanagedMemoryStream Right
        {
            get { return (UnmanagedMemoryStream)GetStream("Right.wav"); }
        }

        public static UnmanagedMemoryStream Abort
        {
            get { return (UnmanagedMemoryStream)GetStream("Abort.wav"); }
        }

        public static UnmanagedMemoryStream CountdownDone
        {
            get { return (UnmanagedMemoryStream)GetStream("CountdownDone.wav"); }
        }

        public static UnmanagedMemoryStream WrongPassword
        {
            get { return (UnmanagedMemoryStream)GetStream("WrongPassword.wav"); }
        }
    }
}
