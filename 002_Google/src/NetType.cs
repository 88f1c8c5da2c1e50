/// <summary>
/// 网络数据类型, passed to FileUtil.GetUrl with the address of a request.
/// </summary>
public enum NetType
{
    Json = 2,
}
