using System.IO;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using Avalonia.Controls;
using Ionic.Zip;
using PU.Classes;
using PU.Classes.ClassXML;
using PU.Models;
using PU.Models.ModelView;
using PU.Services;
using Path = System.IO.Path;

namespace PU.ViewModels
{
    public partial class EFS_CreateXmlViewModel : ViewModelBase
    {
    }
}
