/// <summary>
/// An in-process message (UniRx MessageBroker): who sent it and an int value.
/// </summary>
public class IntMessage<T>
{
    public T sender;

    public int body;
}
