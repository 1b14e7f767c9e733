/*
 * Empty content piece that opens the tutorial queue for guide type B, game level 1.
 */
namespace Telretor.Application.Entities
{

public class ContentTutorial3 : Content { }
}
