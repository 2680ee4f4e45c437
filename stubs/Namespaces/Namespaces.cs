// Stand-in for namespaces that src imports but uses nothing from.
namespace SimpleJSON { }
namespace ParseMini { }
namespace ZipTool { }
namespace UI3D { }
namespace Prime31 { }
namespace Facebook { }
namespace DorteRia.Facebook.UnityWrapper { }
