namespace GraceNote
{
	// The CDDB control's object types, named by ICddbControl; no script of this project calls
	// their members, so they are declared alone.
	public interface ICddbOptions {}
	public interface ICddbDisc {}
	public interface ICddbDiscs {}
	public interface ICddbField {}
	public interface ICddbFieldList {}
	public interface ICddbGenre {}
	public interface ICddbGenreList {}
	public interface ICddbGenreTree {}
	public interface ICddbID3TagManager {}
	public interface ICddbLanguage {}
	public interface ICddbLanguageList {}
	public interface ICddbRegion {}
	public interface ICddbRegionList {}
	public interface ICddbRole {}
	public interface ICddbRoleList {}
	public interface ICddbRoleTree {}
	public interface ICddbURL {}
	public interface ICddbURLList {}
	public interface ICddbURLManager {}
}
