using System;

namespace CameraDiscoveryCore.Models.States
{
    /// <summary>
    /// 検出カメラ情報を表す
    /// Represents the discovered camera information.
    /// </summary>
    public class DiscoveredCameraInfo
    {
        /// <summary>
        /// IPv4アドレス。
        /// IPv4 Address.
        /// </summary>
        public string Ipv4Address { get; set; } = string.Empty;

        /// <summary>
        /// IPv6アドレス。
        /// IPv6 Address.
        /// </summary>
        public string Ipv6Address { get; set; } = string.Empty;

        /// <summary>
        /// MACアドレス。
        /// MAC Address.
        /// </summary>
        public string MacAddress { get; set; } = string.Empty;

        /// <summary>
        /// モデル名。
        /// 抽出した結果、モデル名として不正な時はEmptyを設定。
        /// Model name.
        /// Set it to Empty extracted and results, when incorrect as model name.
        /// </summary>
        public string ModelName { get; set; } = string.Empty;

        /// <summary>
        /// シリアルナンバー。
        /// Serial number.
        /// </summary>
        public string SerialNumber { get; set; } = string.Empty;

        /// <summary>
        /// オートIPアドレス。
        /// </summary>
        public string AutoIpAddress { get; set; } = string.Empty;

        /// <summary>
        /// デバイス種別。
        /// Device type.
        /// </summary>
        public Device? Device { get; set; }

        /// <summary>
        /// カメラ種別。
        /// Camera type.
        /// </summary>
        public CameraType? CameraType { get; set; }

        /// <summary>
        /// IPv4アドレスの接続が可能かの判定結果で使用する。
        /// </summary>
        public bool IsIpv4Enabled { get; set; }

        /// <summary>
        /// Ipv6アドレスの接続が可能かの判定結果で使用する。
        /// </summary>
        public bool IsIpv6Enabled { get; set; }

        /// <summary>
        /// オートIPアドレスの接続が可能かの判定結果で使用する。
        /// </summary>
        public bool IsAutoIpEnabled { get; set; }

        /// <summary>
        /// 等値アサートを行う。
        /// Asserts equality.
        /// </summary>
        /// <param name="obj">比較するオブジェクト。An object to be compared.</param>
        /// <returns>オブジェクトが等しい時はTrue。True when equals.</returns>
        public override bool Equals(object? obj)
        {
            // Every field takes part, so two records for one camera differ as soon as any address
            // or reachability flag differs; MAC alone is the identity only inside the reducer.
            if (obj is DiscoveredCameraInfo t
                && Ipv4Address == t.Ipv4Address
                && Ipv6Address == t.Ipv6Address
                && MacAddress == t.MacAddress
                && ModelName == t.ModelName
                && SerialNumber == t.SerialNumber
                && Device == t.Device
                && CameraType == t.CameraType
                && IsIpv4Enabled == t.IsIpv4Enabled
                && IsIpv6Enabled == t.IsIpv6Enabled
                && IsAutoIpEnabled == t.IsAutoIpEnabled
                && AutoIpAddress == t.AutoIpAddress)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// オブジェクトのハッシュを取得する。
        /// Gets the hash of the object.
        /// </summary>
        /// <returns>オブジェクトに対応したハッシュコード。Hash code corresponding to object.</returns>
        public override int GetHashCode()
        {
            // Hashes the same fields that Equals compares, keeping equal objects on equal hashes;
            // change both together.
            var hc = new HashCode();
            hc.Add(Ipv4Address);
            hc.Add(Ipv6Address);
            hc.Add(MacAddress);
            hc.Add(ModelName);
            hc.Add(SerialNumber);
            hc.Add(Device);
            hc.Add(CameraType);
            hc.Add(IsIpv4Enabled);
            hc.Add(IsIpv6Enabled);
            hc.Add(IsAutoIpEnabled);
            hc.Add(AutoIpAddress);

            return hc.ToHashCode();
        }

        /// <summary>
        /// 有効なデータを選択するカメラ検出情報のインスタンスを生成する。
        /// </summary>
        /// <param name="source">更新元のインスタンス。</param>
        /// <returns>統合したカメラ検出情報。</returns>
        public DiscoveredCameraInfo CreateMergedInstance(DiscoveredCameraInfo source)
        {
            // Each address is taken from source only when source has a non-empty one, so a later
            // answer missing an address never erases one learned earlier.
            var chkIpv4 = !string.IsNullOrEmpty(source.Ipv4Address);
            var ipv4 = chkIpv4 ? source.Ipv4Address : Ipv4Address;

            var chkIpv6 = !string.IsNullOrEmpty(source.Ipv6Address);
            var ipv6 = chkIpv6 ? source.Ipv6Address : Ipv6Address;

            var chkAutoIp = !string.IsNullOrEmpty(source.AutoIpAddress);
            var autoip = chkAutoIp ? source.AutoIpAddress : AutoIpAddress;

            // Reachability flags follow their address: a flag comes from source only when that
            // source address was used. MAC, model, serial and types always stay from this
            // instance, the first one stored.
            return new DiscoveredCameraInfo
            {
                MacAddress = MacAddress,
                Ipv4Address = ipv4,
                IsIpv4Enabled = chkIpv4 ? source.IsIpv4Enabled : IsIpv4Enabled,
                Ipv6Address = ipv6,
                IsIpv6Enabled = chkIpv6 ? source.IsIpv6Enabled : IsIpv6Enabled,
                AutoIpAddress = autoip,
                IsAutoIpEnabled = chkAutoIp ? source.IsAutoIpEnabled : IsAutoIpEnabled,
                ModelName = ModelName,
                SerialNumber = SerialNumber,
                Device = Device,
                CameraType = CameraType
            };
        }
    }

    /// <summary>
    /// デバイスの種類。
    /// </summary>
    public enum Device
    {
        /// <summary>
        /// None comes from an empty TXT value, Undefined from any unrecognised one; a missing key
        /// gives null instead.
        /// </summary>
        None = 0,
        Camera = 1,
        Controller = 2,
        Undefined = 3,
        UsbCamera = 4
    }

    /// <summary>
    /// カメラの型。
    /// </summary>
    public enum CameraType
    {
        /// <summary>
        /// Same scheme as Device: empty value is None, unknown text is Undefined, a missing key
        /// leaves null.
        /// </summary>
        None = 0,
        Ptz = 1,
        Video = 2,
        Ceos = 3,
        Undefined = 4
    }
}
