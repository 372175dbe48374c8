using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;
using Xunit.Abstractions;

public class Probe
{
    [Fact]
    public void DumpEdmx()
    {
        var t = typeof(QuaritoDAO.Persistence.UserDAO).Assembly.GetType("QuaritoDAO.Persistence.Connection");
        var ctx = (System.Data.Entity.DbContext)Activator.CreateInstance(t, true);
        using (var w = XmlWriter.Create("/tmp/model.edmx", new XmlWriterSettings { Indent = true }))
            System.Data.Entity.Infrastructure.EdmxWriter.WriteEdmx(ctx, w);
    }
}
