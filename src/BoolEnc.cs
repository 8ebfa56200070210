//КЛАСС, ИСПОЛЬЗУЕМЫЙ ДЛЯ ЗАМЕНЫ КЛАССОВ INT, FLOAT, BOOL, НО С ЗАЩИТОЙ ОТ ЧИТОВ
public class BoolEnc
{
    /// <summary>
    /// True is stored as this number and false as its negation; every truth test only checks the
    /// sign of the decoded value, so any positive value counts as true.
    /// </summary>
    private static int boolTrue = 74356;
	//ПЕРЕМЕННЫЕ, ХРАНЯЩИЕ ДАННЫЕ В ЗАШИТОМ ВИДЕ
    private Pvalue <int>    value; //переменная, хранящая зашифрованное значение
    private int             antiValue; //такая же переменная, но с перевернутыми битами
    private int             shifter; //для зависимости шифра от времени
    private int             mask; //маска
    protected BoolEnc()
    {
    }

    public BoolEnc(int _value)
    {
        insurance(_value); //инициализация
    }

    public override string ToString()
    {
        return GetValue().ToString();
    }

	//генерация строки для сохранения
    public string SerializeStr(string name)
    {
        return name
            + ";" + value.value
            + ";" + antiValue
            + ";" + shifter
            + ";" + mask;
    }

    /// <summary>
    /// Expects at least five ';'-separated integer fields, as SerializeStr writes them; field 0 is
    /// the name and is ignored. Fewer fields or non-numeric text throws.
    /// </summary>
    public static BoolEnc DeSerializeFromStr(string str)
    {
        string[] temp = str.Split(';');

        int _value = int.Parse(temp[1]);
        int _antiValue = int.Parse(temp[2]);
        int _shifter = int.Parse(temp[3]);
        int _mask = int.Parse(temp[4]);

        BoolEnc b = new BoolEnc();
        b.value = new Pvalue<int>(_value);
        b.antiValue = _antiValue;
        b.shifter = _shifter;
        b.mask = _mask;//заполняем наш класс данными из строки

        return b; //вернем полученый класс
    }

    //шифрование
    private int encode(int v)
    {
        // Decoding XORs with the same mask and then subtracts the shifter; e.g. v=74356,
        // shifter=-500, mask=M stores 73856^M, and (73856^M^M)-(-500) gives back 74356.
        return (v + shifter) ^ mask;
    }

    //дешифрование
    private int decode(Pvalue<int> v)
    {
        return (v.value ^ mask) - shifter; //все то же самое, только в обратном порядке
    }

    //ФУНКЦИИ НИЖЕ ИСПОЛЬЗУЮТСЯ КАК К ОБЫЧНЫХ ПЕРЕМЕННЫХ

    //основная функция
    public void SetValue(bool newValue)
    {
        insurance(newValue ? boolTrue : -boolTrue); //инициализируем по новой и тут же шифруем переменную
    }

    public int GetValue()
	{
        // The stored wrapper is rebuilt before decoding; the decoded result does not change.
        value = new Pvalue<int>(value);
        return decode(value); //дешифруем переменную, и возвращаем полученый результат
    }

    //ЭТА И ДАЛЬНЕЙШИЕ ФУНКЦИЙ БЫЛИ СОЗДАНЫ ДЛЯ УДОБНОГО ИСПОЛЬЗОВАНИЯ КЛАССА

    //установка новых значений
    //НА ВХОД ПРИНИМАЕТ ЗНАЧЕНИЕ, КОТОРОЕ НУЖНО ЗАШИФРОВАТЬ И ДАЛЬНЕЙШЕ ИСПОЛЬЗОВАТЬ КАК ОБЫЧНУЮ ПЕРЕМЕННУЮ
	private void insurance(int _value)
    {
        // Mask and shifter are drawn again on every store, so the same logical value gives
        // different bits in memory after each write.
        mask = UnityEngine.Random.Range(int.MaxValue / 2,
                                          int.MaxValue); //генерируем маску

        shifter = UnityEngine.Random.Range(-100000, 100000); //юзаем рандомный сдвиг



        value = new Pvalue<int>(encode(_value)); //ше тут наверно ясно. Зашифровка.
        // The bitwise complement of the encoded value is kept beside it; if either field is edited
        // in memory alone, CheckAntiValue returns false.
        antiValue = ~value.value; //вычисление антипеременной

    }

	//проверка переменной на читы
    public bool CheckAntiValue()
    {
        return value.value == ~antiValue;
    }

	//Ниже мат. функции
    //так же юзать как вам нравиться

    public int AddValue(int v)
    {
        int val = decode(value) + v;
        insurance(val);
        return GetValue();
    }

    public int MulValue(int v)
    {
        int val = decode(value) * v;
        insurance(val);
        return GetValue();
    }

    public int DivValue(int v)
    {
        // A zero divisor throws DivideByZeroException before any state is changed.
        int val = decode(value) / v;
        insurance(val);
        return GetValue();
    }

    public override bool Equals(System.Object obj)
    {
        if (!(obj is BoolEnc))
            return false;

        return decode(value) == ((BoolEnc)obj).decode(((BoolEnc)obj).value);
    }

    public override int GetHashCode()
    {
        return decode(value);
    }
    public static bool operator true(BoolEnc x)
    {
        return x.decode(x.value) > 0;
    }
    public static bool operator false(BoolEnc x)
    {
        return x.decode(x.value) <= 0;
    }
    public static implicit operator BoolEnc(bool x) // на самом деле она сделана по образцу типа bool.
    {
        return x ? new BoolEnc(boolTrue) : new BoolEnc(-boolTrue);
    }
    public static explicit operator bool(BoolEnc x)
    {
        return x.decode(x.value) > 0;
    }
    
    /// <summary>
    /// Returns a BoolEnc rather than a bool, so it works as a truth comparison through operator
    /// true and false: the result is true when both sides have the same sign class.
    /// </summary>
    public static BoolEnc operator ==(BoolEnc x, BoolEnc y)
    {
        if (x.decode(x.value) > 0 && y.decode(y.value) > 0)
            return new BoolEnc(boolTrue);

        if (x.decode(x.value) <= 0 && y.decode(y.value) <= 0)
            return new BoolEnc(boolTrue);

        return new BoolEnc(-boolTrue);
    }
    public static BoolEnc operator !=(BoolEnc x, BoolEnc y)
    {
        if (x.decode(x.value) > 0 && y.decode(y.value) <= 0)
            return new BoolEnc(boolTrue);

        if (x.decode(x.value) <= 0 && y.decode(y.value) > 0)
            return new BoolEnc(boolTrue);

        return new BoolEnc(-boolTrue);
    }

}
