/*
 * Holds a fixed table of program configurations, one per program type, built once in the static
 * constructor. It exposes the entry for the program type chosen there. The Factory entry uses
 * Production mode, and the other two use User mode.
 */
using System;
using System.Collections.Generic;

namespace PrivaRex.Settings
{
    public static class Settings
    {
        private static readonly Dictionary<eProgramType, Properties> properties;
        /// <summary>
        /// Set only in the static constructor, so Current always returns the same entry.
        /// </summary>
        private static eProgramType current;

        static Settings()
        {
            current = eProgramType.Velvevik;
            properties = new Dictionary<eProgramType, Properties>()
            {
                {
                    eProgramType.Factory, new Properties()
                    {
                        Company = eCompany.Prisavel,
                        ProgramName = "Velvevik",
                        WebSite = new Uri("http://www.vendor.example/"),
                        Mode= eProgramMode.Production,
                        DeviceName = "USD2"
                    }
                },
                {
                     eProgramType.Velvevik, new Properties()
                     {
                         Company = eCompany.Prisavel,
                         ProgramName = "Velvevik",
                         WebSite = new Uri("http://www.vendor.example/"),
                         Mode= eProgramMode.User,
                         DeviceName = "USD2"
                     }
                },
                {
                     eProgramType.Omega, new Properties()
                     {
                         Company = eCompany.Omega,
                         ProgramName = "Velvevik",
                         WebSite = new Uri("http://www.reseller.example/"),
                         Mode= eProgramMode.User,
                         DeviceName = "USD2"
                     }
                },
            };
        }

        public static Properties Current
        {
            get
            {
                // Properties is a struct, so each read returns a copy and changing the copy leaves
                // the table untouched; a type missing from the table would throw
                // KeyNotFoundException.
                return properties[current];
            }
        }
    }
}
