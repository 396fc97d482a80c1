/*
 * Saves the values held in the static Settings class to settings.xml and loads them back.
 * WriteSettings writes a Settings root with General and Physics_Elements groups whose leaf
 * elements carry the values as attributes. ReadSettings walks every element, acts only on leaves
 * that have attributes, and picks their values by attribute position, so it depends on the
 * attribute order used by the writer calls. Both methods return false instead of throwing on the
 * I/O and parse faults they catch.
 */
using System.Text;
using System.IO;
using System.Xml;
using System.Windows.Forms;

namespace WinPridaraDock
{
	/// <summary>
	/// Settings class used to read in settings and store them into the static settings class.
	/// </summary>

	public class SettingsIO  {
    #region Fields
private XmlTextWriter xmlWriter;
private XmlTextReader xmlReader;
    private string settingsFile;
    #endregion
    #region Constructors
    public SettingsIO() {
        // A relative name, so the file is found in the process's current directory rather than
        // beside the executable.
        settingsFile = "settings.xml";
    }
    #endregion
    #region Methods
    public bool ReadSettings() {
        try {

        xmlReader = new XmlTextReader(settingsFile);
        // With no resolver, DTDs or external entities named in the file are not fetched.
        xmlReader.XmlResolver = null;
       
	// The root must be a Settings element, or this throws XmlException.
	xmlReader.ReadStartElement("Settings");
while(xmlReader.Read()) {
	// Grouping elements such as General and Physics_Elements carry no attributes and fall through,
	// so only leaf elements are read.
	if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.HasAttributes) {
		if (xmlReader.Name == "DockAutoHide") {
			// Attribute 0 is Enabled as WriteSettings writes it; bool.ToString gives True or
			// False, and anything other than exactly True reads as false.
			xmlReader.MoveToAttribute(0);
			if (xmlReader.Value == "True") { Settings.HideDockEnable = true; }
			else { Settings.HideDockEnable = false; } 
		}
		else if (xmlReader.Name == "MouseOverBounce") {
			xmlReader.MoveToAttribute(0);
			if (xmlReader.Value == "True") { Settings.BounceEnable = true; }
			else { Settings.BounceEnable = false; } 
			// Attribute 1 is Val; float.Parse reads it with the current culture, the same culture
			// ToString used when writing.
			xmlReader.MoveToAttribute(1);
			Settings.BounceForceMagnitude = float.Parse(xmlReader.Value);
		}
		else if (xmlReader.Name == "ClickBounce") {
			xmlReader.MoveToAttribute(0);
			if (xmlReader.Value == "True") { Settings.JumpEnable = true; }
			else { Settings.JumpEnable = false; }
			xmlReader.MoveToAttribute(1);
			Settings.JumpForceMagnitude = float.Parse(xmlReader.Value);
		}
		else if (xmlReader.Name == "Spring_Constant") {
			// Each physics leaf has a single Val attribute at position 0.
			xmlReader.MoveToAttribute(0);
			Settings.SpringK = float.Parse(xmlReader.Value);
		}
		else if (xmlReader.Name == "Friction") {
			xmlReader.MoveToAttribute(0);
			Settings.GlobalFrictionAmount = float.Parse(xmlReader.Value);
		}
		else if (xmlReader.Name == "Elasticity") {
			xmlReader.MoveToAttribute(0);
			Settings.Elasticity = float.Parse(xmlReader.Value);
		}
		else if (xmlReader.Name == "Gravity") {
			xmlReader.MoveToAttribute(0);
			Settings.GravityMagnitude = float.Parse(xmlReader.Value);
		}
	} //end of if
} //end of while
// A malformed file closes the reader in its own handler below.
xmlReader.Close();
        
        return true;
} //end of try
catch (IOException e) {
	// A missing file lands here, since FileNotFoundException is an IOException, and every Settings
	// value stays as it was.
	return false;
}
catch (System.Exception e) when (e is System.FormatException || e is XmlException) {
	// A malformed file keeps the values read before the fault; the rest stay as they were.
	xmlReader.Close();
	return false;
}
    }
 
    public bool WriteSettings() {
        try{

        // Replaces any existing settings.xml in full.
        xmlWriter = new XmlTextWriter(settingsFile, Encoding.UTF8);
	xmlWriter.Formatting = Formatting.Indented;
	xmlWriter.WriteStartDocument();
	xmlWriter.WriteStartElement("Settings");
	// General holds the three toggles and Physics_Elements the four physics values; the reader
	// ignores these group names.
	xmlWriter.WriteStartElement("General");
	xmlWriter.WriteStartElement("DockAutoHide");
	xmlWriter.WriteAttributeString("Enabled", Settings.HideDockEnable.ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("MouseOverBounce");
	xmlWriter.WriteAttributeString("Enabled", (Settings.BounceEnable).ToString());
	xmlWriter.WriteAttributeString("Val", (Settings.BounceForceMagnitude).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("ClickBounce");
	xmlWriter.WriteAttributeString("Enabled", (Settings.JumpEnable).ToString());
	xmlWriter.WriteAttributeString("Val", (Settings.JumpForceMagnitude).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("Physics_Elements");
	xmlWriter.WriteStartElement("Spring_Constant");
	xmlWriter.WriteAttributeString("Val",(Settings.SpringK).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("Friction");
	xmlWriter.WriteAttributeString("Val", (Settings.GlobalFrictionAmount).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("Elasticity");
	xmlWriter.WriteAttributeString("Val", (Settings.Elasticity).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteStartElement("Gravity");
	xmlWriter.WriteAttributeString("Val", (Settings.GravityMagnitude).ToString());
	xmlWriter.WriteEndElement();
	xmlWriter.WriteEndElement();
	// Dock_Position is written empty, and the reader skips it because it has no attributes.
	xmlWriter.WriteStartElement("Dock_Position");
	xmlWriter.WriteEndElement();
	xmlWriter.WriteEndElement();
	xmlWriter.WriteEndDocument();
	xmlWriter.Close();
	return true; }
	catch (IOException E) {
		// Nothing is saved, and the caller gets false.
		return false;
	}
    }
    #endregion

	} //end of settings class

	} //end of namespace
