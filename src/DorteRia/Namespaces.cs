// Namespaces that the scripts import and nothing in them uses.
namespace DorteRia.Network { }
namespace DorteRia.Network.Bridge { }
namespace DorteRia.Network.Event { }
namespace DorteRia.Network.Info { }
namespace DorteRia.Network.Net { }
namespace DorteRia.Determine { }
namespace DorteRia.Metas { }
namespace DorteRia.Model { }
namespace DorteRia.PlayX { }
namespace DorteRia.PopOver { }
namespace DorteRia.Stage { }
namespace DorteRia.Tool { }
namespace DorteRia.UI.Control { }
