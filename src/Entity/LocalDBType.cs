namespace BRITEZA.RENRILIN.Entity
{
    /// <summary>
    /// 本地数据库（Data 下的文件夹）。
    /// </summary>
    public enum LocalDBType
    {
        NodeDB
    }
}
