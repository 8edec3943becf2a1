namespace BRITEZA.RENRILIN.AddIn
{
    /// <summary>
    /// 插件容器，由加载插件的客户端提供。
    /// </summary>
    public interface IAddInContainer
    {
    }
}
