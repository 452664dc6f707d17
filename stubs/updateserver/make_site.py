#!/usr/bin/env python3
"""Stand-in for the update server: builds the folder of static files that it serves over HTTP
(python3 -m http.server), and ncsi.txt for the updater's internet check.

make_site.py OUT STANDIN_EXE [--code V] [--codeupdate V] [--readexcel DIR] [--extra NAME=TEXT]...
The main program and its setup are both the stand-in exe (stubs/TORNEVEL3)."""
import argparse, os, shutil, zipfile


class KoreanName(zipfile.ZipInfo):
    # a Korean Windows zip tool writes names as code page 949 bytes, without the UTF-8 flag
    def _encodeFilenameFlags(self):
        return self.filename.encode("cp949"), self.flag_bits & ~0x800


def write_zip(path, entries):
    with zipfile.ZipFile(path, "w", zipfile.ZIP_DEFLATED) as z:
        for name, data in entries:
            z.writestr(KoreanName(name, (2024, 1, 1, 0, 0, 0)), data)


def main():
    a = argparse.ArgumentParser()
    a.add_argument("out")
    a.add_argument("standin")
    a.add_argument("--code", default="3.0.0.1")
    a.add_argument("--codeupdate", default="1.0.0.0")
    a.add_argument("--readexcel", help="folder whose files go into ReadExcel.zip")
    a.add_argument("--extra", action="append", default=[], help="NAME=TEXT entry added to ReadExcel.zip")
    o = a.parse_args()
    os.makedirs(o.out, exist_ok=True)
    with open(os.path.join(o.out, "ncsi.txt"), "w") as f:
        f.write("Microsoft NCSI")
    with open(o.out + "/updateServer.txt", "w") as f:
        f.write(f"code={o.code}[url]ExeFile=ServerBinA\\TORNEVEL3.exe[urlupdate]"
                f"codeupdate={o.codeupdate}[setupfile]ExeFileupdate=UpdateTORNEVEL3.exe[updatever]"
                f"setupname=TORNEVEL3Setup.exe[file]name=ReadExcel.zip,ServerBinA.zip")
    exe = open(o.standin, "rb").read()
    shutil.copyfile(o.standin, os.path.join(o.out, "TORNEVEL3Setup.exe"))
    write_zip(os.path.join(o.out, "ServerBinA.zip"), [("TORNEVEL3.exe", exe)])
    entries = [tuple(e.split("=", 1)) for e in o.extra]
    if o.readexcel:
        for n in sorted(os.listdir(o.readexcel)):
            entries.append((n, open(os.path.join(o.readexcel, n), "rb").read()))
    write_zip(os.path.join(o.out, "ReadExcel.zip"), entries)


if __name__ == "__main__":
    main()
