namespace Talterio
{
    /// <summary>
    /// 二つの値の組
    /// </summary>
    public class Pair<A, B>
    {
        public A first;
        public B second;

        public Pair(A first, B second)
        {
            this.first = first;
            this.second = second;
        }
    }

    /// <summary>
    /// コンボボックスの項目。表示するのはテキストで、値はvalueに持つ。
    /// </summary>
    public class ComboItem<T>
    {
        public string text;
        public T value;

        public ComboItem(string text, T value)
        {
            this.text = text;
            this.value = value;
        }

        /// <summary>
        /// ComboBox shows an item through ToString, so text is what the user sees while value stays
        /// unseen.
        /// </summary>
        public override string ToString()
        {
            return text;
        }
    }

    static class UtilFuncs
    {
        /// <summary>
        /// Type arguments are inferred here, which a constructor call cannot do.
        /// </summary>
        public static Pair<A, B> makePair<A, B>(A first, B second)
        {
            return new Pair<A, B>(first, second);
        }

        public static ComboItem<T> makeComboItem<T>(string text, T value)
        {
            return new ComboItem<T>(text, value);
        }
    }
}
