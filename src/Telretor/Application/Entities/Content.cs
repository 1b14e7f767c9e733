/*
 * Base for content pieces; Combine makes them receive shadows, and GeneratorContent clears them.
 */
namespace Telretor.Application.Entities
{

public class Content : GenerationItem { }
}
