/*
 * Declares no members, so an instance carries no self-test data.
 */
namespace DRAVEVIO.DataTransferObjects.Sensor.Feature.SelfTest.ECM
{
    public class ECMSelfTestModel
    {
    }
}
