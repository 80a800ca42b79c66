using System.Collections.Generic;
using Tobii.EyeTracking;
using Tobii.EyeTracking.Common;
using Tobii.ISConfig.TecSDK2Proxy;
using Tobii.TecSDK.Client;
using Xunit;

namespace ISConfig.Tests
{
    /// <summary>
    /// The newer proxy's track status data: the proxy itself holds a WPF control and cannot be
    /// loaded under Mono, its data provider can.
    /// </summary>
    public class TrackStatusTests
    {
        private const EyeValidity Farthest = EyeValidity.EyeIsTrackedWhereFarthestFromCamera;
        private const EyeValidity Closest = EyeValidity.EyeIsTrackedWhereClosestToCamera;
        private const EyeValidity Unknown = EyeValidity.EyeIsTrackedWhereUnknightEdistance;
        private const EyeValidity Outside = EyeValidity.EyeOutsideTrackBox;
        private const EyeValidity NotTracked = EyeValidity.EyeNotTracked;

        private static RawGazeDataEventArgs Sample(double left, double right, EyeValidity leftValidity, EyeValidity rightValidity)
        {
            return new RawGazeDataEventArgs
            {
                CameraLeftEye = new CameraEyePosition { X = left, Y = left, Distance = left },
                CameraRightEye = new CameraEyePosition { X = right, Y = right, Distance = right },
                ValidityLeftEye = leftValidity,
                ValidityRightEye = rightValidity
            };
        }

        private static List<ITetGazeData> Record(TrackStatusDataProvider provider)
        {
            var data = new List<ITetGazeData>();
            provider.GazeData += (s, e) => data.Add(e.GazeData);
            return data;
        }

        [Theory]
        [InlineData(Farthest, Farthest, true, true)]
        [InlineData(Closest, Outside, true, false)]
        [InlineData(Outside, Closest, false, true)]
        [InlineData(Farthest, NotTracked, true, false)]
        [InlineData(NotTracked, Farthest, false, true)]
        [InlineData(Unknown, Unknown, false, false)]
        [InlineData(Closest, Closest, false, false)]
        public void TheValidityPairDecidesWhichEyesAreShown(EyeValidity left, EyeValidity right, bool leftShown, bool rightShown)
        {
            var provider = new TrackStatusDataProvider();
            var data = Record(provider);

            provider.AddGazeData(Sample(0.25, 0.75, left, right));

            var gaze = Assert.Single(data);
            Assert.Equal(leftShown ? 0.25 : -1, gaze.LeftEyeRelativePos.X);
            Assert.Equal(rightShown ? 0.75 : -1, gaze.RightEyeRelativePos.Z);
            Assert.Equal(gaze.LeftEyeRelativePos, gaze.LeftEyePos);
        }

        [Fact]
        public void ALostEyeIsExtrapolatedFromItsLastTwoPositionsWithinTheLastTen()
        {
            var provider = new TrackStatusDataProvider();
            var data = Record(provider);

            provider.AddGazeData(Sample(0.1, 0.5, Farthest, Farthest));
            provider.AddGazeData(Sample(0.2, 0.5, Farthest, Farthest));
            provider.AddGazeData(Sample(0, 0.5, NotTracked, Farthest));
            provider.AddGazeData(Sample(0, 0.5, NotTracked, Farthest));
            Assert.Equal(0.4, data[3].LeftEyeRelativePos.X, 6);
            Assert.Equal(TetEyeValidity.NotTracked, data[3].ValidityLeftEye);
            Assert.Equal(TetEyeValidity.TrackedWhereFarthestFromCamera, data[3].ValidityRightEye);

            for (var i = 0; i < 6; i++)
            {
                provider.AddGazeData(Sample(0, 0.5, NotTracked, Farthest));
            }
            Assert.Equal(1.0, data[9].LeftEyeRelativePos.X, 6);

            provider.AddGazeData(Sample(0, 0.5, NotTracked, Farthest));
            Assert.Equal(new Point3D(-1, -1, -1), data[10].LeftEyeRelativePos);
        }
    }
}
