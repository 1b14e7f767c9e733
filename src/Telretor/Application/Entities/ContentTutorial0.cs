/*
 * Empty content piece queued five times after every tutorial's guide-specific piece.
 */
namespace Telretor.Application.Entities
{

public class ContentTutorial0 : Content { }
}
