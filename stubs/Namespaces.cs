// Namespaces the game's scripts import but use nothing from (the engine's AI module, the standard
// first-person assets, a screenshot tool): declared empty, compiled with the game.
namespace UnityEngine.AI { }
namespace UnityStandardAssets.Characters.FirstPerson { }
namespace DarkArtsStudios.ScreenshotCreator { }
