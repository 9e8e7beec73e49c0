/*
 * Checks that DeviceWrapper builds its DeviceNameInfo sentence from the device name held in the
 * IPod's DeviceInfo.
 */
using CalrivioPodLib;
using TransferUI.ViewModel.WindowViewModel;
using Xunit;

namespace TransferUI.Tests
{
    public class DeviceWrapperTests
    {
        [Fact]
        public void DeviceNameInfoNamesTheDevice()
        {
            var wrapper = new DeviceWrapper(new IPod { DeviceInfo = new DeviceInfo { DeviceName = "Anna's iPhone" } });

            Assert.Equal("Send the information of Anna's iPhone", wrapper.DeviceNameInfo);
        }
    }
}
