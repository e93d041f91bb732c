/*
 * Prints the machine's configuration to the console in three sections: each installation with its
 * products, their hotfixes or service packs, and its extensions; then the MATLAB installations;
 * then the MATLAB integrations, with the preferred ones marked. One ConfigurationInfo is built at
 * the start, and all three sections read from it. Objects are concatenated straight into the
 * output, so their names come from their string conversion; a Product, for example, prints its
 * DisplayName.
 */
using System;
using torneTec.InstallationManager.API;
using torneTec.InstallationManager.API.Internal;

namespace Example
{
    /// <summary>
    /// Prints the installation manager configuration of the machine.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ConfigurationInfo configuration = new ConfigurationInfo();

            Console.WriteLine("Installations:");
            foreach (Installation installation in configuration.Installations)
            {
                // Two spaces of indent per level show the nesting: installation, then product or
                // extension, then maintenance extension. IsActive picks the active or inactive
                // label inside the parentheses.
                Console.WriteLine("  " + installation + " " + installation.Version + " (" + installation.TypeName
                    + (installation.IsActive ? ", active" : ", inactive") + ") at " + installation.RootPath);
                foreach (Product product in installation.Products)
                {
                    Console.WriteLine("    Product " + product + " " + product.Version);
                    foreach (MaintenanceExtension maintenanceExtension in product.MaintenanceExtensions)
                    {
                        // Kind prints the enum name of the maintenance extension, such as HotFix
                        // or ServicePack, ahead of its name.
                        Console.WriteLine("      " + maintenanceExtension.Kind + " " + maintenanceExtension + ", installed " + maintenanceExtension.InstallationDate);
                    }
                }
                foreach (Extension extension in installation.Extensions)
                {
                    Console.WriteLine("    Extension " + extension + " " + extension.Version + " at " + extension.RootPath);
                }
            }

            Console.WriteLine("MATLAB installations:");
            foreach (Matlab matlab in configuration.MatlabInstallations)
            {
                Console.WriteLine("  " + matlab + " (" + matlab.Release + ") at " + matlab.RootPath);
            }

            Console.WriteLine("MATLAB integrations:");
            foreach (MatlabIntegration integration in configuration.MatlabIntegrations)
            {
                // An empty string instead of the suffix leaves the line ending at the
                // integration's name when it is not preferred.
                Console.WriteLine("  " + integration + (integration.IsPreferred ? " (preferred)" : string.Empty));
            }
        }
    }
}
