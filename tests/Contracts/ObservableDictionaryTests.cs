using System.Collections.Generic;
using System.ComponentModel;
using DRAVEVIO.SmartSensor.Common.DataModels.Models;
using DRAVEVIO.SmartSensor.Common.DataModels.MvvmHelpers;
using Xunit;

namespace DRAVEVIO.Connectivity.SDK.Tests.Contracts
{
    public class ObservableDictionaryTests
    {
        [Fact]
        public void SettingAValue_NotifiesWithTheOldValue()
        {
            var imageSet = new AssetImageSet();
            var changes = new List<PropertyChangedEventArgs>();
            imageSet.PropertyChanged += (s, e) => changes.Add(e);

            // The first set has no earlier value, so its OldValue is null.
            imageSet.AssetImageSource = "first.png";
            imageSet.AssetImageSource = "second.png";

            Assert.Equal("second.png", imageSet.AssetImageSource);
            // One notification per set, both under the property's name.
            Assert.Equal(2, changes.Count);
            Assert.All(changes, e => Assert.Equal(nameof(AssetImageSet.AssetImageSource), e.PropertyName));
            Assert.Null(((PropertyChangedExtEventArgs)changes[0]).OldValue);
            Assert.Equal("first.png", ((PropertyChangedExtEventArgs)changes[1]).OldValue);
        }
    }
}
