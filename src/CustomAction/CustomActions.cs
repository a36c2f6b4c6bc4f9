/*
 * A Windows Installer custom action reads the EnableLUA policy from the local machine registry and
 * sets the session property UAC_EN. It is "TRUE" when the value is positive, and "FALSE" when it
 * is zero, the system is older, or the read fails. If the key is absent, the property is left
 * unset.
 */
using System;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;

namespace ElraTro
{
    public class CustomActions
    {
        [CustomAction]
        public static ActionResult CheckUACDisabled(Session session)
        {
            session.Log("Begin CheckUACDisabled");

            int EnableLUA = 0; // Setting to zero is for Vista and higher UAC is disabled

            OperatingSystem os = Environment.OSVersion;

            // Reported versions carry a build number, so 6.0.6000 compares greater than 6.0 and
            // takes this branch.
            if (os.Version > new System.Version(6, 0))
            {
                try
                {
                    RegistryKey hklm = Registry.LocalMachine;
                    RegistryKey UAC = hklm.OpenSubKey("Software\\Microsoft\\Windows\\CurrentVersion\\Policies\\System", false);
                    if (UAC != null)
                    {
                        // A missing value defaults to 0 and counts as disabled.
                        EnableLUA = Convert.ToInt32(UAC.GetValue("EnableLUA", 0));
                        UAC.Close();

                        if (EnableLUA > 0)
                        {
                            session["UAC_EN"] = "TRUE";
                        }
                        else
                        {
                            session["UAC_EN"] = "FALSE";
                        }
                    }
                }
                catch
                {
                    // Any exception while opening or reading the key is treated as disabled.
                    session["UAC_EN"] = "FALSE";
                }
            }
            else
            {
                session["UAC_EN"] = "FALSE";
            }

            // Success is returned on every path, so this check never stops the install.
            return ActionResult.Success;
        }
    }
}
