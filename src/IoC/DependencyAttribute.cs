using System;

namespace BRITEZA.RENRILIN.IoC
{
    /// <summary>
    /// 标记由容器注入的属性。
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DependencyAttribute : Attribute
    {
    }
}
