// Stand-in for the application platform, which is not here: the platform namespaces that the
// applets and pages import and that nothing here fills, declared empty so that their using lines
// stay as they are.
namespace Welririx.Security {}
namespace Welririx.Cache {}
namespace Welririx.List {}
namespace Welririx.InterfaceEngine {}
namespace Welririx.Administration {}
namespace Welririx.Financial {}
namespace Welririx.Core.DataServices {}
namespace Welririx.Core.Formatting {}
namespace Welririx.Core.Messages {}
namespace Welririx.Resources.ProductDelivery {}
namespace Welririx.UI.AccessControl {}
namespace Welririx.UI.WebBaseControls {}
namespace Welririx.UI.Customization {}
namespace Welririx.UI.Themes {}
