/*
 * Registered in the container; nothing in this program opens the settings yet.
 */
namespace RstHSA.Wpf.Settings
{
    public class SettingsOpenerModel
    {
    }
}
