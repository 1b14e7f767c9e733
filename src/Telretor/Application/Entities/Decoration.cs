/*
 * Base for scenery pieces; Combine turns off their shadows, and GeneratorDecoration spawns and
 * clears them.
 */
namespace Telretor.Application.Entities {
public class Decoration : GenerationItem { }
}
