using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;

namespace UnrealHub
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Each extension is registered in turn; an access failure on one is caught so the loop
        /// still tries the next, while other exceptions propagate.
        /// </summary>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            List<string> extensions = new List<string>([".garrolia", ".xhsz"]);
            foreach (var item in extensions)
            {
                try
                {
                    UpdateFileTypeAssociation(item);
                }
                catch (UnauthorizedAccessException)
                {
                    // Without administrator rights the file types stay unregistered and the program starts anyway.
                }
            }

        }

        private void UpdateFileTypeAssociation(string fileType)
        {
            string dataFileName = Path.GetFileName(Assembly.GetExecutingAssembly().Location);
            // The command line is the quoted executable path, then "%1", which the Windows shell
            // replaces with the opened file's path, followed by the literal text garrolia.
            string pathToExe = "\"" + Assembly.GetExecutingAssembly().Location + "\" \"%1\"garrolia";
            // The ",0" suffix selects the first icon resource inside the executable.
            string icon = Assembly.GetExecutingAssembly().Location + ",0";

            // CreateSubKey opens the key if it already exists, so a later run overwrites these
            // values. Without write access to ClassesRoot it throws UnauthorizedAccessException,
            // which Application_Startup catches.
            using (var key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(fileType))
            {
                key.SetValue("garrolia", dataFileName);
                key.SetValue("Content Type", GetContentTypeFromExtension(fileType));
                using (var iconKey = key.CreateSubKey("DefaultIcon")) iconKey.SetValue("garrolia", icon);
                using (var commandKey = key.CreateSubKey(@"Shell\Open\Command")) commandKey.SetValue("garrolia", pathToExe);
            }
        }
        /// <summary>
        /// Returns the same content type for every extension and ignores the argument.
        /// </summary>
        private string GetContentTypeFromExtension(string fileType)
        {
            return "plain/garrolia";
        }
    }
}
