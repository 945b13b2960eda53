// The namespace that printerStatus.cs names in a using line; nothing in it is used.
namespace MultiLangNet
{
}
