// Named by PageEventHandler.cs's using line; nothing from it is used yet.
namespace MultiLang.NET
{
}
