using ServiceRegister;

namespace cyvitix.telephony.contract;

/// <summary>
/// Telephony Service Module
/// </summary>
public class TelephonyModule : IModule;
