namespace TibcoMessageAdmin
{
    /// <summary>
    /// A namespace declaration recorded by the xPath window: its prefix, its URI, and the local
    /// name of the element that declares it.
    /// </summary>
    public struct nSpace
    {
        private string _Prefix;
        private string _NameSpace;
        private string _NodeName;
        public string Prefix { get { return _Prefix; } set { _Prefix = value; } }
        public string NameSpace { get { return _NameSpace; } set { _NameSpace = value; } }
        public string NodeName { get { return _NodeName; } set { _NodeName = value; } }
    }
}
