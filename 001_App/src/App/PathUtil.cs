namespace App
{
  using System;

  public partial class PathUtil
  {
    public const char DashChar = '-';

    public static string CutAtChar(string text, char separator)
    {
      return text.Substring(0, ႭႷ.Ⴅ(text, separator, 116, 28));
    }

    public static string SanitizeFileName(
      string name,
      char replacement)
    {
      if (name == null)
        return null;
      char[] chars = ႰႣ.ႭႳ.ႠႣ(name, 543, 520);
      for (int index = 0; index < chars.Length; ++index)
      {
        char current = chars[index];
        if (current != '\\' && current != '/' && (current != ':' && current != '*') && (current != '?' && current != '"' && (current != '<' && current != '>')) && current != '|')
          continue;
        chars[index] = replacement;
      }
      return new string(chars);
    }

    public static string ExtractSegmentKeepSeparator(
      string url,
      char separator)
    {
      return PathUtil.ExtractSegmentOrTrim(url, separator, true);
    }

    public static string ExtractSegment(
      string url,
      char separator)
    {
      return PathUtil.ExtractSegmentOrTrim(url, separator, false);
    }

    public static string ExtractSegmentOrTrim(
      string url,
      char separator,
      bool useWholeUrlWhenEmpty)
    {
      int schemeIndex = LabelComposer.Ⴓ(url, ':', 609, 628);
      if (schemeIndex != -1)
        url = ႣႭ.Ⴍ(url, schemeIndex + 3, 855, 862);
      int queryIndex = ႭႷ.Ⴅ(url, '?', 638, 534);
      if (queryIndex != -1)
        url = SettingsStore.SubstringOf(url, 0, queryIndex, 605, 621);
      string segment = SystemHelpers.ShellInterop.TrimText(ႣႭ.Ⴍ(url, ႭႷ.Ⴅ(url, separator, 770, 874) + 1, 431, 422), 787, 825);
      if (!useWholeUrlWhenEmpty)
      {
        if (segment.Equals(StringTable.Ⴄ(537784236, 1)))
          return null;
        else
          return segment;
      }
      if (TypeChecks.Ⴗ(segment, StringTable.Ⴄ(537784236, 1), 577, 527))
      {
        url += NameLookup.Ⴍ(1946976777, 5);
        segment = url.Replace('/', '_');
      }
      return ႨႨႨ.Ⴗ(PathUtil.SanitizeFileName(segment, '-'));
    }

    public static string StripExtension(string name)
    {
      int dotIndex = ႭႷ.Ⴅ(name, '.', 451, 427);
      if (dotIndex == -1)
        return name;
      else
        return name.Substring(0, dotIndex);
    }

    public static string GetExtension(string url, char separator)
    {
      if (url == null)
        return StringTable.Ⴄ(537784236, 1);
      int queryIndex = ႭႷ.Ⴅ(url, '?', 886, 798);
      if (queryIndex != -1)
        url = SettingsStore.SubstringOf(url, 0, queryIndex, 36, 20);
      int separatorIndex = ႭႷ.Ⴅ(url, separator, 908, 996);
      int dotIndex = ႭႷ.Ⴅ(url, '.', 474, 434);
      if (separatorIndex >= dotIndex || IconUtilities.GetTextLength(url, 1001, 1020) <= dotIndex + 1)
        return StringTable.Ⴄ(537784236, 1);
      else
        return url.Substring(dotIndex + 1).ToLower();
    }

    public static string GetAuthority(string url)
    {
      url = TreeViewHelper.ႥႤ(url, new[] { '/' }, 191, 158);
      int hostStart = LabelComposer.Ⴓ(url, ':', 954, 943) + 3;
      int pathIndex = ႭႷ.ႠႣ(url, '/', hostStart < IconUtilities.GetTextLength(url, 852, 833) ? hostStart : 0, 602, 633);
      if (pathIndex == -1)
        return url;
      else
        return url.Substring(0, pathIndex);
    }

    public static bool IsAbsoluteUri(string url)
    {
      int colonIndex = LabelComposer.Ⴓ(url, ':', 618, 639);
      if (colonIndex == -1)
        return false;
      int queryIndex = LabelComposer.Ⴓ(url, '?', 98, 119);
      return queryIndex == -1 || colonIndex < queryIndex;
    }

    public static string GetDirectory(string url)
    {
      int queryIndex = ႭႷ.Ⴅ(url, '?', 318, 342);
      if (queryIndex != -1)
      {
        url = url.Substring(0, queryIndex);
        return url.Substring(0, url.LastIndexOf('/') + 1);
      }
      if (TreeViewHelper.ႥႠ(url, IconUtilities.GetTextLength(url, 513, 532) - 1, 744, 666) == '/')
        return url;
      int dotIndex = ႭႷ.Ⴅ(url, '.', 602, 562);
      int slashIndex = ႭႷ.Ⴅ(url, '/', 418, 458);
      if (slashIndex == LabelComposer.Ⴓ(url, ':', 75, 94) + 2)
        return url + '/';
      if (dotIndex > slashIndex)
        return url.Substring(0, slashIndex + 1);
      if (TreeViewHelper.ႥႠ(url, slashIndex + 1, 457, 443) == '#')
        return url.Substring(0, slashIndex + 1);
      else
        return url + '/';
    }

    public static string CombinePaths(
      string baseUrl,
      string pageName,
      string relativeUrl)
    {
      if (ႰႣ.ႭႳ.Ⴐ(relativeUrl, global::App.Ⴀ.e.Ⴓ(440369671, 7), 205, 234))
        return NativeWindow.Deserializer.Ⴗ(ValueReader.ႠႳ(773784735, 3), relativeUrl, 121, 4);
      int levelsUp = 0;
      int hostStart = LabelComposer.Ⴓ(baseUrl, ':', 222, 203) + 2;
      baseUrl = TreeViewHelper.ႥႤ(baseUrl, new[] { '/' }, 384, 417);
      if (ႰႣ.ႭႳ.Ⴐ(relativeUrl, StringTable.Ⴄ(537781913, 0), 59, 28))
      {
        int pathStart = ႭႷ.ႠႣ(baseUrl, '/', hostStart + 1, 96, 67);
        if (pathStart == -1)
          return NativeWindow.Deserializer.Ⴗ(baseUrl, relativeUrl, 932, 985);
        else
          return NativeWindow.Deserializer.Ⴗ(SettingsStore.SubstringOf(baseUrl, 0, pathStart, 768, 816), relativeUrl, 425, 468);
      }
      while (ႰႣ.ႭႳ.Ⴐ(relativeUrl, ValueReader.Ⴜ(1583525059, 1), 287, 312))
      {
        relativeUrl = ႣႭ.Ⴍ(relativeUrl, 3, 421, 428);
        ++levelsUp;
      }
      relativeUrl = ႨႨ.ႷႰ(relativeUrl, new[] { '.', '/' }, 174, 239);
      for (; levelsUp != 0; --levelsUp)
      {
        int lastSlash = ႭႷ.Ⴅ(baseUrl, '/', 917, 1021);
        if (lastSlash == hostStart || lastSlash == -1)
          break;
        baseUrl = baseUrl.Substring(0, lastSlash);
      }

      if (pageName != null && relativeUrl.Length > 0 && relativeUrl[0] == '?')
        relativeUrl = pageName + relativeUrl;
      return baseUrl + StringTable.Ⴄ(537781916, 5) + relativeUrl;
    }
  }
}
