/*
 * Empty Content subclass; its own type is what pools create it by.
 */
namespace Telretor.Application.Entities
{

public class Content7_6 : Content { }
}
