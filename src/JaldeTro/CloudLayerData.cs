namespace JaldeTro
{
    [System.Serializable]
    public class CloudLayerData
    {
    }
}
