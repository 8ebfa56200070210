/*
 * Keeps a float in encoded form, stored with a random shift and a negated copy, so the plain
 * number is never held directly. Every write goes through insurance, which picks a new shifter and
 * mask, re-encodes the value and rewrites antiValue; every read goes through decode.
 * CheckAntiValue compares the encoded value with the negated copy, and DeSerializeFromStr uses
 * that check to reject stored records that do not match. Binary operators build new instances,
 * while ++, --, the Add/Mul/Div methods and the float comparisons change the instance they are
 * given.
 */
using System;
using UnityEngine;

public class FloatEnc {
    Pvalue<float> value;
    float antiValue;
    int shifter;
    int mask;
    /// <summary>
    /// A value of -1 turns the growth check off; otherwise AddValue and operator + reset a result
    /// to 0 when it grows by more than this amount in one step.
    /// </summary>
    float growTreshold= -1f;

    /// <summary>
    /// Encodes 0 with a fixed shifter and mask of 1 instead of random ones, so encode(0) gives 1
    /// and antiValue becomes -1; growTreshold keeps its default of -1.
    /// </summary>
    protected FloatEnc() {
        float _value = 0;
        mask = 1; shifter = 1;
        value = new Pvalue<float>(encode(_value));
        antiValue = -(value.value);
    }


    public FloatEnc(float _value, float growTreshold= -1f) {
        this.growTreshold = growTreshold;
        insurance(_value);
    }

    /// <summary>
    /// Each read builds a fresh instance holding 0.
    /// </summary>
    public static FloatEnc FloatEncZero { get { return new FloatEnc(); } }

    public override string ToString() {
        return this.GetValue().ToString();
    }
    /// <summary>
    /// Stores name;value;antiValue;shifter;mask under the key name, with the encoded value rather
    /// than the plain one; DeSerializeFromStr reads the fields back in the same order.
    /// </summary>
    public void SerializeStr(string name) {
        SPlayerPrefs.SetString(name, name + ";" + value.value + ";" + antiValue + ";" + shifter + ";" + mask);
    }

    /// <summary>
    /// If there are too few fields, a field does not parse or antiValue does not match,
    /// defaultValue is returned, and the implicit int operator turns it into a new FloatEnc. The
    /// first field, the name, is ignored, and the loaded instance keeps growTreshold at -1.
    /// </summary>
    public static FloatEnc DeSerializeFromStr(string str, int defaultValue) {
        FloatEnc ret = new FloatEnc();
        try {
            str = SPlayerPrefs.GetString(str);
            string[] vals = str.Split(';');

            float val = float.Parse(vals[1]);
            float _antiValue = float.Parse(vals[2]);
            int _shifter = int.Parse(vals[3]);
            int _mask = int.Parse(vals[4]);

            ret.value = new Pvalue<float>(val);
            ret.antiValue= _antiValue;
            ret.shifter= _shifter;
            ret.mask= _mask;

            bool check = ret.CheckAntiValue();
            if (!check) { return defaultValue; }
            return ret;
        }
        catch (Exception) {
            return defaultValue;
        }
    }

   /// <summary>
   /// Example: with shifter 3, encode(5) is -2 and antiValue is 2, and decode gives -(-2 - 3) = 5.
   /// </summary>
   private float encode(float v) {
        return -v + shifter;
    }
    private float decode(Pvalue<float> v) {
        return -(v.value - shifter);
    }

    public void SetValue(int newValue) { insurance(newValue); }
    public float GetValue() {
        value= new Pvalue<float>(value);
        return decode(value);
    }
    
    /// <summary>
    /// Picks a new shifter in [-100, 100) on every write, so the same number is stored differently
    /// each time, and keeps value and antiValue in step.
    /// </summary>
    void insurance(float _value) {
        mask = UnityEngine.Random.Range((1 << 30) - 1, int.MaxValue);
        shifter = UnityEngine.Random.Range(-100, 100);
        value = new Pvalue<float>(encode(_value));
        antiValue = -(value.value);
    }
    /// <summary>
    /// Holds only while value and antiValue are changed together, which insurance does.
    /// </summary>
    public bool CheckAntiValue() {
        return value.value == (-antiValue);
    }
    /// <summary>
    /// Example with growTreshold 100: a value of 50 plus 150 gives a sum of 200, a growth of 150
    /// &gt; 100, so the stored value becomes 0 and an error is logged. A negative v never trips the
    /// check.
    /// </summary>
    public float AddValue(float v) {
        float val = decode(value);
        float sum = val + v;
        if (growTreshold!=-1 && ((sum - val) > growTreshold)) {//check grow
            sum = 0;
            Debug.LogError("variable was infected");
        }
        insurance(sum);
        return GetValue();
    }

    /// <summary>
    /// No threshold check is made here. DivValue follows the same path, and dividing by 0 gives an
    /// infinite or NaN float instead of throwing.
    /// </summary>
    public float MulValue(float v) {
        float total= decode(value)*v;
        insurance( total );
        return GetValue();
    }

    public float DivValue(float v) {
        float total = decode(value)/v;
        insurance(total);
        return GetValue();
    }


    public static implicit operator FloatEnc(int x) { return new FloatEnc(x); }
    public static implicit operator FloatEnc(float x) { return new FloatEnc(x); }
    public static explicit operator int(FloatEnc x) { return (int)x.GetValue(); }
    public static explicit operator float(FloatEnc x) { return (float)x.GetValue(); }

    public static FloatEnc operator *(FloatEnc v, FloatEnc v2) {
        float c = v.GetValue() * v2.GetValue();
        return new FloatEnc(c);
    }

    public static FloatEnc operator /(FloatEnc v, FloatEnc v2) {
        float c = v.GetValue() / v2.GetValue();
        return new FloatEnc(c);
    }
    /// <summary>
    /// Only the left operand's threshold is checked, and the result is built with the default
    /// threshold of -1.
    /// </summary>
    public static FloatEnc operator +(FloatEnc v, FloatEnc v2) {
        float val = v.GetValue();
        float c = val + v2.GetValue();
        if (v.growTreshold!= -1 && ((c - val) > v.growTreshold)) {//check grow
            c = 0;
            Debug.LogError("variable was infected");
        }
        return new FloatEnc(c);
    }
    /// <summary>
    /// Mutates v and returns the same object, so its threshold is kept; no growth check is made.
    /// </summary>
    public static FloatEnc operator ++(FloatEnc v) {
        float val = v.decode(v.value) + 1;
        v.insurance(val);
        return v;
    }

    public static FloatEnc operator -(FloatEnc v, FloatEnc v2) {
        float c = v.GetValue() - v2.GetValue();
        return new FloatEnc(c);
    }
    public static FloatEnc operator --(FloatEnc v) {
        float val = v.decode(v.value) - 1;
        v.insurance(val);
        return v;
    }


    /// <summary>
    /// These overloads rewrap v.value in place before decoding, so comparing against a float also
    /// reassigns the field.
    /// </summary>
    public static bool operator >(FloatEnc v, float c) { v.value = new Pvalue<float>(v.value); return v.decode(v.value) > c; }
    public static bool operator >=(FloatEnc v, float c) { v.value = new Pvalue<float>(v.value); return v.decode(v.value) >= c; }
    public static bool operator <(FloatEnc v, float c) { v.value = new Pvalue<float>(v.value); return v.decode(v.value) < c; }
    public static bool operator <=(FloatEnc v, float c) { v.value = new Pvalue<float>(v.value); return v.decode(v.value) <= c; }

    public static bool operator <(FloatEnc v, FloatEnc v2) {
        return v.GetValue() < v2.GetValue();
    }
    public static bool operator >(FloatEnc v, FloatEnc v2) {
        return v.GetValue() > v2.GetValue();
    }
    public static bool operator <=(FloatEnc v, FloatEnc v2) {
        return v.GetValue() <= v2.GetValue();
    }
    public static bool operator >=(FloatEnc v, FloatEnc v2) {
        return v.GetValue() >= v2.GetValue();
    }
    /// <summary>
    /// Compares decoded values; a null on either side throws when GetValue is called.
    /// </summary>
    public static bool operator ==(FloatEnc v, FloatEnc v2) {
        return v.GetValue() == v2.GetValue();
    }
    public static bool operator !=(FloatEnc v, FloatEnc v2) {
        return v.GetValue() == v2.GetValue() == false;
    }
}
