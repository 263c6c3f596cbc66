/*
 * Empty abstract base that request and response DTO classes inherit from.
 */
namespace DRAVEVIO.DataTransferObjects
{
    public abstract class BaseDTO
    {
    }
}
