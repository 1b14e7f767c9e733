/*
 * Empty content piece that opens the tutorial queue for guide type B, levels 3 and 4.
 */
namespace Telretor.Application.Entities
{

public class ContentTutorial5 : Content { }
}
