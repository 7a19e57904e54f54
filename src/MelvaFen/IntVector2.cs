namespace MelvaFen
{
    [System.Serializable]
    public struct IntVector2
    {
        public int x;
        public int y;
    }
}
