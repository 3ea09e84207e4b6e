// Stand-in for ZXing.Net.Mobile's camera scanner: the host sets what the camera sees (Device.Camera).
using System.Threading.Tasks;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanner
    {
        public static void Initialize(Android.App.Application app) { }

        // null when the scan is cancelled
        public Task<Result> Scan() =>
            Task.FromResult(Android.Device.Camera == null ? null : new Result(Android.Device.Camera, null, null, BarcodeFormat.QR_CODE));
    }

    public class Resource
    {
        public class Id { public static int contentFrame; }
        public class Layout { public static int zxingscanneractivitylayout, zxingscannerfragmentlayout; }
    }
}
