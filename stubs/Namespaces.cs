// Stand-ins for the namespaces that the game's files import and use nothing from (the multiplayer
// client SDKs, Unity's purchasing, scene, event and UI add-ons): each is empty but for a placeholder.
namespace Sfs2X.Core { class Placeholder { } }
namespace Sfs2X.Requests { class Placeholder { } }
namespace Sfs2X.Requests.Buddylist { class Placeholder { } }
namespace Sfs2X.Entities { class Placeholder { } }
namespace Sfs2X.Entities.Data { class Placeholder { } }
namespace SmartFoxClientAPI { class Placeholder { } }
namespace SmartFoxClientAPI.Data { class Placeholder { } }
namespace SmartFoxClientAPI.Requests { class Placeholder { } }
namespace UnityEngine.Purchasing { class Placeholder { } }
namespace UnityEngine.SceneManagement { class Placeholder { } }
namespace UnityEngine.Events { class Placeholder { } }
namespace UnityEngine.EventSystems { class Placeholder { } }
namespace Fiber.UI { class Placeholder { } }
