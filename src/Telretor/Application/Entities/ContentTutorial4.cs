/*
 * Empty content piece that opens the tutorial queue for guide type B, game level 2.
 */
namespace Telretor.Application.Entities
{

public class ContentTutorial4 : Content { }
}
