// Stand-in for the DevExpress namespaces PU names in using lines only: each needs one type to
// exist for the compiler, so each holds an empty internal class.
namespace DevExpress.XtraReports.Parameters { internal static class Anchor { } }
namespace DevExpress.XtraReports.UserDesigner { internal static class Anchor { } }
namespace DevExpress.XtraReports.Services { internal static class Anchor { } }
namespace DevExpress.XtraReports.Serialization { internal static class Anchor { } }
namespace DevExpress.XtraReports.Native { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.BarCode { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.Shape.Native { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.Preview { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.Native { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.Export.Web { internal static class Anchor { } }
namespace DevExpress.XtraPrinting.Drawing { internal static class Anchor { } }
namespace DevExpress.XtraPrintingLinks { internal static class Anchor { } }
namespace DevExpress.Printing.Core { internal static class Anchor { } }
namespace DevExpress.Data { internal static class Anchor { } }
namespace DevExpress.Data.Utils { internal static class Anchor { } }
namespace DevExpress.Data.XtraReports.Wizard.Presenters { internal static class Anchor { } }
namespace DevExpress.Utils { internal static class Anchor { } }
namespace DevExpress.Utils.Extensions { internal static class Anchor { } }
namespace DevExpress.XtraRichEdit { internal static class Anchor { } }
namespace DevExpress.XtraRichEdit.Spelling { internal static class Anchor { } }
namespace DevExpress.XtraRichEdit.Commands { internal static class Anchor { } }
namespace DevExpress.Docs { internal static class Anchor { } }
