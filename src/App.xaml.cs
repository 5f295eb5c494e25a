using System.Windows;

namespace dialogannahme.config
{
    public partial class App : Application
    {
    }
}
