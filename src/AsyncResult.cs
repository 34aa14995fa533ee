/// <summary>State of an asset-bundle download that a coroutine fills in as it goes.</summary>
public class AsyncResult
{
    public bool Done;
    public System.Exception Error;
    /// <summary>Fraction downloaded, 0..1.</summary>
    public float Progress;
}
