/*
 * Describes one controllable camera: connection data, identity, credentials and feature flags,
 * plus limits on camera count and name lengths. Clone builds a copy, and Equals and GetHashCode
 * let two copies be compared by content rather than by reference.
 */
namespace MultiCameraController.Models.States;

public class Camera
{
    /// <summary>
    /// The const values are copied into calling code at build time. The static readonly limits
    /// below are read when the program runs.
    /// </summary>
    public const int MaxCameraCount = 20; // コントローラーが操作出来るカメラ台数
    public const uint HttpPort = 80; // HTTP ポート番号
    public const uint HttpsPort = 443; // HTTPS ポート番号

    public static readonly int MaxCameraNameLength = 15; // カメラ名文字数上限
    public static readonly int MaxHostNameLength = 63; // ホスト名文字数上限
    public static readonly int MaxUserNameLength = 15; // ログインユーザー名文字数上限
    public static readonly int MaxUserPasswordLength = 32; // ログインパスワード文字数上限

    public CameraState State { get; set; } // カメラ状態
    public string MacAddress { get; set; } = string.Empty; // MAC アドレス
    public string HostName { get; set; } = string.Empty; // ホスト名
    public bool IsIPv6 { get; set; } = true; // IPv6 フラグ
    public string IPv6Address { get; set; } = string.Empty; // IPv6 アドレス
    public string ModelName { get; set; } = string.Empty; // 機種名
    public string CameraName { get; set; } = string.Empty; // カメラ名
    public string FirmVersion { get; set; } = string.Empty; // ファームウェアバージョン
    public string UserName { get; set; } = string.Empty; // ユーザー名
    public string Password { get; set; } = string.Empty; // パスワード
    /// <summary>
    /// New cameras default to port 80 with IsSsl false and IsIPv6 true.
    /// </summary>
    public uint PortNo { get; set; } = HttpPort; // ポート番号
    public bool IsSsl { get; set; } = false; // SSL接続フラグ
    public bool IsGuest { get; set; } = false; // ゲスト接続フラグ
    public bool IsControlEnabled { get; set; } = true; // 操作可・不可ステータス
    public bool CanUseSettingWebApp { get; set; } = false; // カメラ設定サポートアプリ利用可否フラグ
    public PtSpeedControlMode PtSpeedControlMode { get; set; } // 首振りの角速度・目盛り切り替え

    public bool CanUseBaseIso { get; set; } = false; // Base ISOの利用可否フラグ
    public FocusDetectState FocusSubModeSelected { get; set; } = FocusDetectState.PeopleCatch; // 被写体検出（状態）フォーカス
    public SilhouetteDisplay Silhouette { get; set; } = SilhouetteDisplay.On; // 被写体検出・シルエット

    /// <summary>
    /// オブジェクトを複製する
    /// </summary>
    /// <returns></returns>
    public Camera Clone()
    {
        // Assigns each of the nineteen properties to a new instance. The strings are immutable and
        // the rest are value types, so the copy can be changed without affecting the source.
        return new Camera
        {
            MacAddress = MacAddress,
            State = State,
            HostName = HostName,
            IsIPv6 = IsIPv6,
            IPv6Address = IPv6Address,
            ModelName = ModelName,
            CameraName = CameraName,
            FirmVersion = FirmVersion,
            UserName = UserName,
            Password = Password,
            IsSsl = IsSsl,
            PortNo = PortNo,
            IsGuest = IsGuest,
            IsControlEnabled = IsControlEnabled,
            CanUseSettingWebApp = CanUseSettingWebApp,
            PtSpeedControlMode = PtSpeedControlMode,
            CanUseBaseIso = CanUseBaseIso,
            FocusSubModeSelected = FocusSubModeSelected,
            Silhouette = Silhouette
        };
    }

    public override bool Equals(object? obj)
    {
        // Compares every property except CanUseSettingWebApp. Two cameras that differ only in that
        // flag compare equal, while a clone compares equal to its source.
        return obj is Camera setting
            && setting.CameraName == CameraName
            && setting.FirmVersion == FirmVersion
            && setting.HostName == HostName
            && setting.IsIPv6 == IsIPv6
            && setting.IsSsl == IsSsl
            && setting.MacAddress == MacAddress
            && setting.ModelName == ModelName
            && setting.Password == Password
            && setting.IPv6Address == IPv6Address
            && setting.PortNo == PortNo
            && setting.State == State
            && setting.UserName == UserName
            && setting.IsGuest == IsGuest
            && setting.IsControlEnabled == IsControlEnabled
            && setting.PtSpeedControlMode == PtSpeedControlMode
            && setting.CanUseBaseIso == CanUseBaseIso
            && setting.FocusSubModeSelected == FocusSubModeSelected
            && setting.Silhouette == Silhouette
            ;
    }

    public override int GetHashCode()
    {
        // Adds up the hash codes of a subset of the fields that Equals compares, so equal cameras
        // always give equal hashes. IPv6Address and PortNo are left out, so cameras differing only
        // there collide. String hash codes in .NET vary between process runs, so the result should
        // not be stored.
        return CameraName.GetHashCode() + FirmVersion.GetHashCode() + HostName.GetHashCode() + IsIPv6.GetHashCode()
            + MacAddress.GetHashCode() + ModelName.GetHashCode() + Password.GetHashCode() + IsSsl.GetHashCode()
            + UserName.GetHashCode() + State.GetHashCode() + UserName.GetHashCode() + IsGuest.GetHashCode()
            + IsControlEnabled.GetHashCode() + PtSpeedControlMode.GetHashCode() + CanUseBaseIso.GetHashCode()
            + FocusSubModeSelected.GetHashCode() + Silhouette.GetHashCode()
            ;
    }
}
