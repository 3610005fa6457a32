namespace nsoftware.RaldaRix {
using System;
using System.Drawing;
using System.Windows.Forms;


/// <summary>
/// The designer dialog CertificateUITypeEditor shows for a certificate property. It names a
/// store (type, store, password) and the subject of the certificate in it; OK loads that
/// certificate into Cert, Cancel leaves Cert as it was passed in.
/// </summary>
/// <exclude/>
internal sealed class CertificateSelectorForm : Form
{
    private Certificate cert;
    private ComboBox storeTypeBox = new ComboBox();
    private TextBox storeBox = new TextBox();
    private TextBox passwordBox = new TextBox();
    private TextBox subjectBox = new TextBox();

    public CertificateSelectorForm(Certificate cert)
    {
        this.cert = cert;

        Text = "Select Certificate";
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MinimizeBox = false;
        MaximizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        ClientSize = new Size(360, 170);

        storeTypeBox.DropDownStyle = ComboBoxStyle.DropDownList;
        storeTypeBox.Items.AddRange(Enum.GetNames(typeof(CertStoreTypes)));
        storeTypeBox.SelectedItem = CertStoreTypes.cstUser.ToString();
        storeBox.Text = "MY";
        passwordBox.UseSystemPasswordChar = true;

        // The current certificate, if any, fills the fields so the dialog starts from it.
        if( cert != null ) {
            storeTypeBox.SelectedItem = cert.StoreType.ToString();
            storeBox.Text = cert.Store;
            passwordBox.Text = cert.StorePassword;
            subjectBox.Text = cert.Subject;
        }

        AddRow(0, "Store type:", storeTypeBox);
        AddRow(1, "Store:", storeBox);
        AddRow(2, "Password:", passwordBox);
        AddRow(3, "Subject:", subjectBox);

        Button ok = new Button();
        ok.Text = "OK";
        ok.Location = new Point(190, 135);
        ok.Click += new EventHandler(OnOk);
        Button cancel = new Button();
        cancel.Text = "Cancel";
        cancel.DialogResult = DialogResult.Cancel;
        cancel.Location = new Point(275, 135);
        Controls.Add(ok);
        Controls.Add(cancel);
        AcceptButton = ok;
        CancelButton = cancel;
    }

    /// <summary>
    /// The certificate chosen with OK, or the one passed to the constructor.
    /// </summary>
    public Certificate Cert
    {
        get { return cert; }
    }

    private void AddRow(int row, string caption, Control field)
    {
        Label label = new Label();
        label.Text = caption;
        label.Location = new Point(10, 13 + row * 30);
        label.Size = new Size(80, 20);
        field.Location = new Point(95, 10 + row * 30);
        field.Size = new Size(255, 20);
        Controls.Add(label);
        Controls.Add(field);
    }

    /// <summary>
    /// Loads the named certificate; a load error is shown and the dialog stays open.
    /// </summary>
    private void OnOk(object sender, EventArgs e)
    {
        try {
            CertStoreTypes storeType = (CertStoreTypes)Enum.Parse(typeof(CertStoreTypes), (string)storeTypeBox.SelectedItem);
            cert = new Certificate(storeType, storeBox.Text, passwordBox.Text, subjectBox.Text);
            DialogResult = DialogResult.OK;
        }
        catch( RaldaRixException ex ) {
            MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
}
