#!/usr/bin/env python3
# Plain stand-in of the Android host (Xamarin.Android build step): compile-only, never runs here.
# Writes the `Resource` designer class of an Android part from its Resources/ folders, as Xamarin's
# build does: one nested class per resource kind, one int constant per name. Names that the
# project's own Resource*.cs files already declare are left out, so those keep their ids.
#   gen_resource.py <namespace> <output.cs> <res folders ;-separated> [own Resource*.cs ;-separated]
import os, re, sys
import xml.etree.ElementTree as ET

ANDROID = "{http://schemas.android.com/apk/res/android}"
# folder or value kind -> nested class, in the order the type ids are given out
KINDS = [("attr", "Attribute"), ("drawable", "Drawable"), ("mipmap", "Mipmap"), ("bool", "Boolean"),
         ("color", "Color"), ("dimen", "Dimension"), ("font", "Font"), ("id", "Id"), ("integer", "Integer"),
         ("layout", "Layout"), ("string", "String"), ("array", "Array"), ("style", "Style"),
         ("anim", "Animation"), ("animator", "Animator"), ("menu", "Menu"), ("raw", "Raw"), ("xml", "Xml"),
         ("plurals", "Plurals"), ("interpolator", "Interpolator"), ("transition", "Transition")]
CLASS = dict(KINDS)
VALUE_TAGS = {"string-array": "array", "integer-array": "array", "array": "array"}


def name_of(n):
    return re.sub(r"[.:\-]", "_", n)


def main():
    ns, out, folders = sys.argv[1], sys.argv[2], [f for f in sys.argv[3].split(";") if f.strip()]
    own = [f for f in (sys.argv[4].split(";") if len(sys.argv) > 4 else []) if f.strip()]
    res = {k: set() for k, _ in KINDS}
    styleables = {}  # name -> [attr names in declared order]

    def add_ids(path):
        try:
            text = open(path, encoding="utf-8", errors="replace").read()
        except OSError:
            return
        for m in re.finditer(r"@\+id/([A-Za-z0-9_.]+)", text):
            res["id"].add(name_of(m.group(1)))

    for folder in folders:
        if not os.path.isdir(folder):
            continue
        for sub in sorted(os.listdir(folder)):
            path = os.path.join(folder, sub)
            if not os.path.isdir(path):
                continue
            kind = sub.split("-")[0]
            for f in sorted(os.listdir(path)):
                fp = os.path.join(path, f)
                if not os.path.isfile(fp) or f.startswith("."):
                    continue
                if kind == "values":
                    if f.endswith(".xml"):
                        read_values(fp, res, styleables)
                    continue
                if kind not in CLASS:
                    continue
                res[kind].add(name_of(f.split(".")[0]))
                if f.endswith(".xml"):
                    add_ids(fp)

    skip = declared(own)
    lines = ["// Made at build time by stubs/Android/gen_resource.py from the Resources/ folders.",
             "#pragma warning disable 1591", "namespace " + ns, "{",
             "\tpublic partial class Resource", "\t{"]
    attr_ids = {}
    for type_index, (kind, cls) in enumerate(KINDS, start=1):
        names = sorted(res[kind])
        if kind == "attr":
            for s in styleables.values():
                names = sorted(set(names) | {a for a in s if not a.startswith("android:")})
        taken = skip.get(cls, {})
        base = 0x7f000000 | (type_index << 16)
        used = {v & 0xffff for v in taken.values() if (v >> 16) == (base >> 16)}
        body, entry = [], 0
        for n in names:
            if n in taken:
                if kind == "attr":
                    attr_ids[n] = taken[n]
                continue
            while entry in used:
                entry += 1
            value = base | entry
            entry += 1
            if kind == "attr":
                attr_ids[n] = value
            body.append("\t\t\tpublic const int %s = %d;" % (n, value))
        if body:
            lines += ["\t\tpublic partial class " + cls, "\t\t{"] + body + ["\t\t}"]
    if styleables:
        taken = skip.get("Styleable", {})
        body = []
        for s in sorted(styleables):
            attrs = styleables[s]
            ids = []
            for i, a in enumerate(attrs):
                if a.startswith("android:"):
                    ids.append(0x01010000 + i)
                else:
                    ids.append(attr_ids.get(a, 0))
            if s not in taken:
                body.append("\t\t\tpublic static int[] %s = new int[] { %s };" % (s, ", ".join(str(v) for v in ids)))
            for i, a in enumerate(attrs):
                n = "%s_%s" % (s, name_of(a))
                if n not in taken:
                    body.append("\t\t\tpublic const int %s = %d;" % (n, i))
        if body:
            lines += ["\t\tpublic partial class Styleable", "\t\t{"] + body + ["\t\t}"]
    lines += ["\t}", "}", "#pragma warning restore 1591", ""]
    text = "\n".join(lines)
    if not os.path.exists(out) or open(out, encoding="utf-8").read() != text:
        os.makedirs(os.path.dirname(os.path.abspath(out)), exist_ok=True)
        with open(out, "w", encoding="utf-8") as fh:
            fh.write(text)


def read_values(path, res, styleables):
    root = ET.parse(path).getroot()
    for el in root:
        if not isinstance(el.tag, str):
            continue
        tag, name = el.tag, el.get("name")
        if not name:
            continue
        if tag == "declare-styleable":
            attrs = styleables.setdefault(name_of(name), [])
            for a in el:
                if isinstance(a.tag, str) and a.tag == "attr" and a.get("name") and a.get("name") not in attrs:
                    attrs.append(a.get("name"))
        elif tag == "item":
            kind = el.get("type")
            if kind in res:
                res[kind].add(name_of(name))
        elif tag in VALUE_TAGS:
            res[VALUE_TAGS[tag]].add(name_of(name))
        elif tag in res:
            res[tag].add(name_of(name))


def declared(files):
    """(nested class -> {constant: value}) declared by the project's own Resource designer parts."""
    out = {}
    for f in files:
        try:
            text = open(f, encoding="utf-8", errors="replace").read()
        except OSError:
            continue
        current = None
        for m in re.finditer(r"\bclass\s+(\w+)|\b(?:const\s+int|static\s+int\s*\[\s*\])\s+(\w+)(?:\s*=\s*(-?\w+))?", text):
            if m.group(1):
                current = m.group(1)
            elif current:
                try:
                    value = int(m.group(3), 0) if m.group(3) else 0
                except ValueError:
                    value = 0
                out.setdefault(current, {})[m.group(2)] = value
    return out


if __name__ == "__main__":
    main()
