// Stand-in for Anti-Cheat Toolkit's obscured types: they hold the plain value, with the
// conversions and operators the scripts use.
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        /// <summary>
        /// Changes made to this value in memory go unnoticed here, while the toolkit's obscured
        /// types report such tampering to its detector.
        /// </summary>
        readonly int value;
        ObscuredInt(int value) { this.value = value; }
        public static ObscuredInt Create(int value) => new ObscuredInt(value);
        public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
        public static implicit operator int(ObscuredInt o) => o.value;
        public static ObscuredInt operator ++(ObscuredInt o) => new ObscuredInt(o.value + 1);
        public override string ToString() => value.ToString();
    }

    public struct ObscuredBool
    {
        readonly bool value;
        ObscuredBool(bool value) { this.value = value; }
        public static implicit operator ObscuredBool(bool value) => new ObscuredBool(value);
        public static implicit operator bool(ObscuredBool o) => o.value;
        public override string ToString() => value.ToString();
    }

    public struct ObscuredString
    {
        readonly string value;
        ObscuredString(string value) { this.value = value; }
        public static implicit operator ObscuredString(string value) => new ObscuredString(value);
        public static implicit operator string(ObscuredString o) => o.value;
        public override string ToString() => value;
    }
}
