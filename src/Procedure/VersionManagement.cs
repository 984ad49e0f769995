using System;
using System.Windows;

using Microsoft.Win32;

namespace UnrealHub.Procedure
{
    public class VersionManagement
    {

        public static string 自动版本管理(string Version)
        {
            string Version_1 = Version;
            string[] Versionsplit;
            Versionsplit = Version_1.Split('.');

            int One = int.Parse(Versionsplit[0]);
            int Two = int.Parse(Versionsplit[1]);
            int Three = int.Parse(Versionsplit[2]);

            if (Three == 99)
            {
                if (Two == 99)
                {
                    if (One < 2050) { One++; Two = 0; Three = 0; };
                }
                else { Two++; Three = 0; };
            }
            else { Three++; };

            return $"{One}.{Two}.{Three}";
        }


    }



}
