/*
 * Increments a three-part Major.Minor.Patch version string, rolling Patch and Minor over after 99.
 */
using System;
using System.Windows;

using Microsoft.Win32;

namespace UnrealHub.Procedure
{
    public class VersionManagement
    {

        public static string 自动版本管理(string Version)
        {
            string[] Versionsplit = Version.Split('.');

            int Major = int.Parse(Versionsplit[0]);
            int Minor = int.Parse(Versionsplit[1]);
            int Patch = int.Parse(Versionsplit[2]);

            // Examples: "2.7.7" gives "2.7.8"; "2.7.99" gives "2.8.0"; "2.99.99" gives "3.0.0";
            // "2050.99.99" comes back unchanged. Fewer than three parts or a non-numeric part
            // throws, and parts after the third are dropped.
            if (Patch == 99)
            {
                if (Minor == 99)
                {
                    if (Major < 2050) { Major++; Minor = 0; Patch = 0; };
                }
                else { Minor++; Patch = 0; };
            }
            else { Patch++; };

            return $"{Major}.{Minor}.{Patch}";
        }


    }



}
