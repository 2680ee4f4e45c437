// Stand-in for Unity namespaces that the scripts import but never use.
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.EventSystems { }
