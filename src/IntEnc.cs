/*
 * Keeps an int encoded with a random shift and an XOR mask, plus a bitwise-complement copy, so the
 * plain number is not held directly. insurance re-randomizes mask and shifter and rewrites both
 * fields on every change, decode reverses the encoding, and CheckAntiValue confirms that value
 * equals ~antiValue. DeSerializeFromStr loads the raw fields and falls back to a default when
 * parsing or that check fails. Binary operators return new instances, while ++, --, AddValue,
 * MulValue, DivValue and the int comparisons modify the instance given.
 */
using System;
using UnityEngine;

public class IntEnc {
    Pvalue<int> value;
    int antiValue;
    int shifter;
    int mask;
    int growTreshold = -1;

    /// <summary>
    /// A fixed shifter and mask of 1 give encode(0) = (0 + 1) ^ 1 = 0 and antiValue = ~0 = -1, and
    /// decode gives (0 ^ 1) - 1 = 0.
    /// </summary>
    protected IntEnc() {
        int _value = 0;
        mask = 1; shifter = 1;
        value = new Pvalue<int>(encode(_value));
        antiValue = ~value.value;
    }
    
    public IntEnc(int _value, int growTreshold=-1) {
        this.growTreshold = growTreshold;
        insurance(_value);
    }

    public static IntEnc IntEncZero { get { return new IntEnc(); } }

    public override string ToString() {
        return this.GetValue().ToString();
    }
    public void SerializeStr(string name) {
        SPlayerPrefs.SetString(name, name + ";" + value.value + ";" + antiValue + ";" + shifter + ";" + mask);
    }

    /// <summary>
    /// Expects name;value;antiValue;shifter;mask as written by SerializeStr. Too few fields, a bad
    /// number or a failed complement check returns defaultValue through the implicit int operator,
    /// and the loaded instance has growTreshold -1.
    /// </summary>
    public static IntEnc DeSerializeFromStr(string str, int defaultValue){
        IntEnc ret = new IntEnc();
        try{
        str = SPlayerPrefs.GetString(str);
        string[] vals = str.Split(';');

        int val = int.Parse(vals[1]);
        int _antiValue = int.Parse(vals[2]);
        int _shifter = int.Parse(vals[3]);
        int _mask = int.Parse(vals[4]);

        ret.value = new Pvalue<int>(val);
        ret.antiValue= _antiValue;
        ret.shifter= _shifter;
        ret.mask= _mask;

        bool check = ret.CheckAntiValue();
        if (!check) { return defaultValue; }
        return ret;
        } catch (Exception) {
            return defaultValue;
        }
    }

   /// <summary>
   /// Addition wraps in unchecked arithmetic and XOR with the same mask undoes itself, so decode
   /// reverses encode for any int.
   /// </summary>
   private int encode(int v) {
        return (v + shifter) ^ mask;
    }
    private int decode(Pvalue<int> v) {
        return (v.value ^ mask) - shifter;
    }

    public void SetValue(int newValue) { insurance(newValue); }
    public int GetValue() {
        value = new Pvalue<int>(value);
        return decode(value);
    }

    /// <summary>
    /// mask is drawn from [2^30 - 1, int.MaxValue) and shifter from [-100000, 100000), since the
    /// int overload of Random.Range excludes its upper bound.
    /// </summary>
    void insurance(int _value) {
        mask = UnityEngine.Random.Range((1 << 30) - 1, int.MaxValue);
        shifter = UnityEngine.Random.Range(-100000, 100000);
        value = new Pvalue<int>(encode(_value));
        antiValue = ~value.value;
    }
    /// <summary>
    /// Example: if value is 0, antiValue must be -1; changing one field alone breaks the match.
    /// </summary>
    public bool CheckAntiValue() {
        return value.value == ~antiValue;
    }
    /// <summary>
    /// Example with growTreshold 10: 5 + 20 gives 25, a growth of 20 &gt; 10, so the stored value
    /// becomes 0 and an error is logged. If val + v overflows, sum - val wraps back to v, so the
    /// check still sees v.
    /// </summary>
    public int AddValue(int v) {
        int val = decode(value);
        int sum = val + v;
        if (growTreshold != -1 && ((sum - val) > growTreshold)) {//check grow
            sum = 0;
            Debug.LogError("variable was infected");
        }
        insurance(sum);
        return GetValue();
    }

    public int MulValue(int v) {
        int total= decode(value)*v;
        insurance( total );
        return GetValue();
    }

    /// <summary>
    /// Dividing by 0 throws DivideByZeroException before insurance runs, which leaves the stored
    /// value unchanged.
    /// </summary>
    public int DivValue(int v) {
        int total = decode(value)/v;
        insurance(total);
        return GetValue();
    }


    public static implicit operator IntEnc(int x) { return new IntEnc(x); }
    /// <summary>
    /// The cast truncates toward zero, so 2.9f becomes 2 and -2.9f becomes -2.
    /// </summary>
    public static implicit operator IntEnc(float x) { return new IntEnc((int)x); }
    public static explicit operator int(IntEnc x) { return x.GetValue(); }
    public static explicit operator float(IntEnc x) { return (float)x.GetValue(); }

    public static IntEnc operator *(IntEnc v, IntEnc v2) {
        int c = v.GetValue() * v2.GetValue();
        return new IntEnc(c);
    }

    public static IntEnc operator /(IntEnc v, IntEnc v2) {
        int c = v.GetValue() / v2.GetValue();
        return new IntEnc(c);
    }
    /// <summary>
    /// Only the left operand's threshold is checked, and the new instance gets the default of -1.
    /// </summary>
    public static IntEnc operator +(IntEnc v, IntEnc v2) {
        int val = v.GetValue();
        int c = val + v2.GetValue();
        if (v.growTreshold!=-1 && ((c - val) > v.growTreshold)) {//check grow
            c = 0;
            Debug.LogError("variable was infected");
        }
        return new IntEnc(c);
    }
    /// <summary>
    /// Mutates and returns v, keeping its threshold; no growth check is made.
    /// </summary>
    public static IntEnc operator ++(IntEnc v) {
        int val = v.decode(v.value) + 1;
        v.insurance(val);
        return v;
    }

    public static IntEnc operator -(IntEnc v, IntEnc v2) {
        int c = v.GetValue() - v2.GetValue();
        return new IntEnc(c);
    }
    public static IntEnc operator --(IntEnc v) {
        int val = v.decode(v.value) - 1;
        v.insurance(val);
        return v;
    }


    /// <summary>
    /// These rewrite v.value before decoding, so a comparison with an int also reassigns the field.
    /// </summary>
    public static bool operator >(IntEnc v, int c) { v.value = new Pvalue<int>(v.value); return v.decode(v.value) > c; }
    public static bool operator >=(IntEnc v, int c) { v.value = new Pvalue<int>(v.value); return v.decode(v.value) >= c; }
    public static bool operator <(IntEnc v, int c) { v.value = new Pvalue<int>(v.value); return v.decode(v.value) < c; }
    public static bool operator <=(IntEnc v, int c) { v.value = new Pvalue<int>(v.value); return v.decode(v.value) <= c; }

    public static bool operator <(IntEnc v, IntEnc v2) {
        return v.GetValue() < v2.GetValue();
    }
    public static bool operator >(IntEnc v, IntEnc v2) {
        return v.GetValue() > v2.GetValue();
    }
    public static bool operator <=(IntEnc v, IntEnc v2) {
        return v.GetValue() <= v2.GetValue();
    }
    public static bool operator >=(IntEnc v, IntEnc v2) {
        return v.GetValue() >= v2.GetValue();
    }
    public static bool operator ==(IntEnc v, IntEnc v2) {
        return v.GetValue() == v2.GetValue();
    }
    public static bool operator !=(IntEnc v, IntEnc v2) {
        return v.GetValue() == v2.GetValue() == false;
    }
}
