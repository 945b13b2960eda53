// Named by WizardForm.cs's using line; nothing from it is used yet.
namespace MultiLang.NET
{
}
