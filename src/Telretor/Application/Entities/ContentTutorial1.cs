/*
 * Empty content piece that opens the tutorial queue for guide type A.
 */
namespace Telretor.Application.Entities
{

public class ContentTutorial1 : Content { }
}
