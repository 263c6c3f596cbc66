namespace WELLATO.XForms.Controls.Popups
{
}
