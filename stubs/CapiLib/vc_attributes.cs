// Stands in for the vc_attributes namespace of the Visual C++ headers (sourceannotations.h):
// the two enumerations whose values CapiImports's InitYesValue*/InitNoAccessValue* methods store.

namespace vc_attributes
{
	internal enum YesNoMaybe
	{
		No = 0x0fff0001,
		Maybe = 0x0fff0010,
		Yes = 0x0fff0100
	}

	internal enum AccessType
	{
		NoAccess = 0,
		Read = 1,
		Write = 2,
		ReadWrite = 3
	}
}
