/// <summary>
/// Static holder whose Init method runs no statements when called.
/// </summary>
public static class EffectIDConfig
{
    

    static public void Init()
    {
        
       
    }

}
